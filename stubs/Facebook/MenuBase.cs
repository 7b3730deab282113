// Stand-in for the Facebook SDK example scenes' Facebook.Unity.Example.MenuBase: a behaviour that draws
// its menu (GetGui) with the engine's IMGUI each frame and records results as ServiceLog lines.
using Stubs;
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        /// <summary>The last result HandleResult got, as recorded.</summary>
        public string LastResponse { get; protected set; }

        protected abstract void GetGui();

        protected virtual void OnGUI()
        {
            GetGui();
        }

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
            {
                LastResponse = "null response";
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                LastResponse = "error: " + result.Error;
            }
            else if (result.Cancelled)
            {
                LastResponse = "cancelled: " + result.RawResult;
            }
            else
            {
                LastResponse = "result: " + result.RawResult;
            }
            ServiceLog.Add("facebook: response " + LastResponse);
        }
    }
}
