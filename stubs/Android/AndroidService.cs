// Stand-in for the Java side of the Android build (ads, billing, push and analytics SDK behind
// UnityPlayer.currentActivity). Answers come on the next frame as
// GameObject.Find("AndroidManager").SendMessage(callback, value); everything shown or recorded is a
// ServiceLog line.
using System;
using UnityEngine;

namespace Stubs
{
    public enum VideoSetting
    {
        Watched,
        Skipped,
        None
    }

    public static class AndroidService
    {
        private static bool m_NoAds;
        private static int m_Notifications;

        /// <summary>What a rewarded video does: watched to the end (default), skipped, or none available.</summary>
        public static VideoSetting Video { get; set; }

        /// <summary>
        /// Billing approves (PaymentSuccess) only while this is true. Only a test's own call may set it;
        /// nothing in the stand-ins or the host does. Reset clears it.
        /// </summary>
        public static bool ApprovePaymentsForTests { get; set; }

        /// <summary>Queues one notification reward: the next CheckNotifyReceive answers true.</summary>
        public static void QueueNotification()
        {
            m_Notifications++;
            ServiceLog.Add("push: notification reward queued");
        }

        public static void Reset()
        {
            Video = VideoSetting.Watched;
            ApprovePaymentsForTests = false;
            m_NoAds = false;
            m_Notifications = 0;
        }

        internal static void Call(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "ShowAds":
                    ShowAds(Arg(args, 0), Arg(args, 1), Arg(args, 2));
                    break;
                case "Payment":
                    Payment(Arg(args, 0));
                    break;
                case "CheckPoint":
                    ServiceLog.Add("analytics: CheckPoint " + Arg(args, 0) + " source=" + Arg(args, 1)
                        + " remark=" + Arg(args, 2) + " number=" + Arg(args, 3));
                    break;
                case "CheckRunTime":
                    ServiceLog.Add("analytics: CheckRunTime " + Arg(args, 0));
                    break;
                case "GetPushText":
                    ServiceLog.Add("push: GetPushText " + Arg(args, 0));
                    break;
                default:
                    throw new NotSupportedException("stand-in Java side has no method " + methodName);
            }
        }

        internal static T Call<T>(string methodName, object[] args)
        {
            if (methodName == "CheckNotifyReceive" && typeof(T) == typeof(bool))
            {
                bool received = m_Notifications > 0;
                if (received)
                {
                    m_Notifications--;
                    ServiceLog.Add("push: notification reward received");
                }
                return (T)(object)received;
            }
            throw new NotSupportedException("stand-in Java side has no method " + methodName + " returning " + typeof(T).Name);
        }

        private static void ShowAds(string callback, string type, string extra)
        {
            switch (type)
            {
                case "8":
                    if (Video == VideoSetting.None)
                    {
                        ServiceLog.Add("ads: video not ready");
                    }
                    Answer(callback, Video != VideoSetting.None);
                    break;
                case "19":
                    Answer(callback, true);
                    break;
                case "7":
                case "14":
                    if (Video == VideoSetting.None)
                    {
                        ServiceLog.Add("ads: video none available");
                    }
                    else
                    {
                        ServiceLog.Add(Video == VideoSetting.Watched ? "ads: video watched" : "ads: video skipped");
                    }
                    Answer(callback, Video == VideoSetting.Watched);
                    break;
                case "17":
                    Answer(callback, false);
                    break;
                case "2":
                    ServiceLog.Add(m_NoAds ? "ads: interstitial not shown (no-ads)" : "ads: interstitial shown");
                    Answer(callback, !m_NoAds);
                    break;
                case "18":
                    m_NoAds = extra == "true";
                    ServiceLog.Add(m_NoAds ? "ads: no-ads on" : "ads: no-ads off");
                    break;
                case "15":
                    ServiceLog.Add("ads: banner shown");
                    break;
                case "16":
                    ServiceLog.Add("ads: banner closed");
                    break;
                case "5":
                    ServiceLog.Add("ads: more games shown");
                    break;
                default:
                    ServiceLog.Add("ads: ShowAds type " + type + " " + extra);
                    break;
            }
        }

        private static void Payment(string itemID)
        {
            string callback = ApprovePaymentsForTests ? "PaymentSuccess" : "PaymentFail";
            ServiceLog.Add("billing: Payment " + itemID + " -> " + callback);
            Send(callback, itemID);
        }

        private static void Answer(string callback, bool value)
        {
            Send(callback, value ? "true" : "false");
        }

        private static void Send(string callback, string value)
        {
            if (string.IsNullOrEmpty(callback))
            {
                return;
            }
            Engine.Later(() =>
            {
                GameObject manager = GameObject.Find("AndroidManager");
                if (manager != null)
                {
                    manager.SendMessage(callback, value);
                }
            });
        }

        private static string Arg(object[] args, int index)
        {
            if (args == null || index >= args.Length || args[index] == null)
            {
                return string.Empty;
            }
            return args[index].ToString();
        }
    }
}
