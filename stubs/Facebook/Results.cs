// Stand-in for the Facebook SDK's result types (Facebook.Unity IResult, IShareResult, FacebookDelegate;
// Facebook.Unity.Canvas IPayResult) and the one result the stand-in answers with.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface IShareResult : IResult
    {
    }

    internal class StandInResult : IShareResult, Facebook.Unity.Canvas.IPayResult
    {
        public StandInResult(bool cancelled, string rawResult)
        {
            Cancelled = cancelled;
            RawResult = rawResult;
        }

        public string Error
        {
            get { return null; }
        }

        public bool Cancelled { get; private set; }

        public string RawResult { get; private set; }

        public override string ToString()
        {
            return (Cancelled ? "cancelled " : "") + RawResult;
        }
    }
}

namespace Facebook.Unity.Canvas
{
    public interface IPayResult : IResult
    {
    }
}
