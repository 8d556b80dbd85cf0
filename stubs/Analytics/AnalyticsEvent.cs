// Stand-in for UnityEngine.Analytics.AnalyticsEvent (Unity Analytics package): each event prints one line.
using System;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public enum AcquisitionType { Soft, Premium }

    public enum StoreType { Soft, Premium }

    public static class AnalyticsEvent
    {
        /// <summary>
        /// Writes the event name and each non-null argument, in invariant culture, as one console
        /// line and always returns Ok; Unity Analytics sends the event to its service and can
        /// return failure results.
        /// </summary>
        static AnalyticsResult Send(string eventName, params object[] args)
        {
            StringBuilder line = new StringBuilder("Analytics: " + eventName);
            foreach (object arg in args)
            {
                if (arg != null)
                {
                    line.Append(' ').Append(Convert.ToString(arg, CultureInfo.InvariantCulture));
                }
            }
            Console.Out.WriteLine(line.ToString());
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult GameStart() { return Send("GameStart"); }
        public static AnalyticsResult FirstInteraction() { return Send("FirstInteraction"); }
        public static AnalyticsResult TutorialComplete(string tutorialId = null) { return Send("TutorialComplete", tutorialId); }
        public static AnalyticsResult LevelComplete(int levelIndex) { return Send("LevelComplete", levelIndex); }
        public static AnalyticsResult LevelComplete(string levelName) { return Send("LevelComplete", levelName); }

        public static AnalyticsResult StoreItemClick(StoreType storeType, string itemId, string itemName = null)
        {
            return Send("StoreItemClick", storeType, itemId, itemName);
        }

        public static AnalyticsResult ItemAcquired(AcquisitionType currencyType, string transactionContext, float amount, string itemId, string itemType = null)
        {
            return Send("ItemAcquired", currencyType, transactionContext, amount, itemId, itemType);
        }

        public static AnalyticsResult ItemSpent(AcquisitionType currencyType, string transactionContext, float amount, string itemId, string itemType = null)
        {
            return Send("ItemSpent", currencyType, transactionContext, amount, itemId, itemType);
        }
    }
}
