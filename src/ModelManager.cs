/*
 * Sets up the remote settings model and answers gameplay questions from it: retention notification
 * texts, the rate-us reminder schedule, the rewarded-ad failure threshold and per-context ad
 * rules. ConstructModelDescription declares every key with its default, Init creates a SafeModel
 * with it and starts the download, and the getters read from safeModel.settings. Retention texts
 * are pushed to RetentionNotificationsManager once, on download or after the delay, whichever
 * comes first.
 */
using Common;
using Common.Managers;
using Common.Model;
using Common.Utils;
using System;
using UnityEngine;

namespace Gameplay
{
    public class ModelManager : Manager
    {
        private const int modelVersion = 3;

        private const float SEND_RETENTION_ANYWAY_DELAY = 8f;

        private const string shownRateReminderPrefID = "shownRateReminder";
        private const string ratedAlreadyPrefID = "ratedAlreadyPrefID";


        private SafeModel safeModel;

        /// <summary>
        /// Guards OnModelDownloaded so its body runs once, even though both the download callback
        /// and the delayed Invoke call it.
        /// </summary>
        private bool sentRetentionTexts = false;

        public override void Init()
        {
            var config = ConstructModelDescription();
            var connectionInfoManager = Manager.Get<ConnectionInfoManager>();

            this.safeModel = new SafeModel(connectionInfoManager.gameName, connectionInfoManager.homeURL, config, SafeModel.Mode.GET_CONTENT);
            this.safeModel.StartDownloadFromServer(this, OnModelDownloaded);

            //Assume that in 8 seconds one will get model from the server or a fall-back.
            Invoke("OnModelDownloaded", SEND_RETENTION_ANYWAY_DELAY);
        }

        /// <summary>
        /// Also called through Invoke by its name in Init, so renaming it breaks the delayed call
        /// without a compile error.
        /// </summary>
        private void OnModelDownloaded()
        {
            if (!sentRetentionTexts)
            {
                this.sentRetentionTexts = true;
                var notificationsManager = Manager.Get<RetentionNotificationsManager>();
                // Pushes texts for the 1, 3, 7 and 30 day retention notifications, each read from
                // its own key, then signals that the texts are ready.
                notificationsManager.SetTextForRetentionNotification(1, safeModel.settings.GetString(keyLocalNotificationRetention(1)));
                notificationsManager.SetTextForRetentionNotification(3, safeModel.settings.GetString(keyLocalNotificationRetention(3)));
                notificationsManager.SetTextForRetentionNotification(7, safeModel.settings.GetString(keyLocalNotificationRetention(7)));
                notificationsManager.SetTextForRetentionNotification(30, safeModel.settings.GetString(keyLocalNotificationRetention(30)));
                notificationsManager.InformTextsReady();
            }
        }

        private string keyiOSAppURL()
        {
            return "ios.app.url";
        }

        private string keyLocalNotificationRetention(int days)
        {
            // For 7 days the key is localnotification.retention.7day. The days used here must
            // match those declared in ConstructModelDescription.
            return "localnotification.retention." + days.ToString() + "day";
        }

        private string keyFailuresToSeeRewardedAd()
        {
            return "rewardedad.minfailures";
        }

        private string keyRateUsReminderFirstLevel()
        {
            return "rateusreminder.firstlevel";
        }

        private string keyRateUsReminderNextLevelDivider()
        {
            return "rateusreminder.nextleveldivider";
        }

        private string keyAdRequirementMinSessionsId(string contextId)
        {
            // Each ad context gets its own keys by joining ad., the context's string ID and a
            // suffix such as minsessions.
            return "ad." + contextId + ".minsessions";
        }

        private string keyAdRequirementMinLevelsID(string contextId)
        {
            return "ad." + contextId + ".minlevels";
        }

        private string keyAdRequirementLevelsDividerID(string contextId)
        {
            return "ad." + contextId + ".levelsdivider";
        }

        private string keyAdRequirementProbabilityID(string contextId)
        {
            return "ad." + contextId + ".probability";
        }

        /*(QUASI) MODEL VALUES*/

        private ModelDescription ConstructModelDescription()
        {
            var config = new ModelDescription(ModelManager.modelVersion);

            config.AddDescription(keyiOSAppURL(), string.Empty);
            config.AddDescription(keyLocalNotificationRetention(1), string.Empty);
            config.AddDescription(keyLocalNotificationRetention(3), string.Empty);
            config.AddDescription(keyLocalNotificationRetention(7), string.Empty);
            config.AddDescription(keyLocalNotificationRetention(30), string.Empty);
            // Defaults: a rewarded ad after more than 2 failures, a first rate reminder at level
            // 4, then one every 4 levels.
            config.AddDescription(keyFailuresToSeeRewardedAd(), 2);
            config.AddDescription(keyRateUsReminderFirstLevel(), 4);
            config.AddDescription(keyRateUsReminderNextLevelDivider(), 4);

            foreach (AdsContext.ContextType contextType in Enum.GetValues(typeof(AdsContext.ContextType)))
            {
                // UNDEFINED gets no keys; HasToShowAdForState returns before reading them for it.
                if (contextType == AdsContext.ContextType.UNDEFINED)
                {
                    continue;
                }

                var contextID = AdsContext.ContextTypeToStringId(contextType);
                // Every ad rule defaults to 0. A probability of 0 makes the random check in
                // HasToShowAdForState turn almost every request down.
                config.AddDescription(keyAdRequirementMinSessionsId(contextID), 0);
                config.AddDescription(keyAdRequirementMinLevelsID(contextID), 0);
                config.AddDescription(keyAdRequirementLevelsDividerID(contextID), 0);
                config.AddDescription(keyAdRequirementProbabilityID(contextID), 0.0f);
            }

            return config;
        }

        public string GetiOSAppURL()
        {
            return safeModel.settings.GetString(keyiOSAppURL());
        }

        public bool HasToShowRateReminderForLevel(int levelNo)
        {
            // Once RatedAlready has been called, no reminder is shown again.
            var ratedAlready = PlayerPrefs.GetInt(ratedAlreadyPrefID, 0) == 1;
            if (ratedAlready)
            {
                return false;
            }

            var firstLevelForRateReminder = safeModel.settings.GetInt(keyRateUsReminderFirstLevel());
            var nextDivider = safeModel.settings.GetInt(keyRateUsReminderNextLevelDivider());

            // A divider of 0 would make the modulo below throw, so it is treated as 1, which gives
            // a reminder on every level from the first one on.
            if (nextDivider == 0)
            {
                nextDivider = 1;
            }

            // With first level 4 and divider 4, levels 4, 8 and 12 qualify and level 6 does not.
            // Each shown reminder is recorded per level number, so it appears at most once.
            if (levelNo == firstLevelForRateReminder || (levelNo > firstLevelForRateReminder && (levelNo - firstLevelForRateReminder) % nextDivider == 0))
            {
                var shown = PlayerPrefs.GetInt(shownRateReminderPrefID + levelNo.ToString(), 0) == 1;
                if (!shown)
                {
                    PlayerPrefs.SetInt(shownRateReminderPrefID + levelNo.ToString(), 1);
                    return true;
                }
            }

            return false;
        }

        public void RatedAlready()
        {
            PlayerPrefs.SetInt(ratedAlreadyPrefID, 1);
        }

        public bool HasToShowAdForState(Common.Managers.States.State state)
        {
            var context = AdsContext.StateToContextType(state);
            if (context == AdsContext.ContextType.UNDEFINED)
            {
                return false;
            }

            var contextID = AdsContext.ContextTypeToStringId(context);

            var minSessions = safeModel.settings.GetInt(keyAdRequirementMinSessionsId(contextID));
            var minLevels = safeModel.settings.GetInt(keyAdRequirementMinLevelsID(contextID));
            var levelsDivider = safeModel.settings.GetInt(keyAdRequirementLevelsDividerID(contextID));
            var probability = safeModel.settings.GetFloat(keyAdRequirementProbabilityID(contextID));

            //Check if enough sessions
            int session = PlayerSession.GetSessionNo();
            // The session number must exceed minSessions; with minSessions 2, session 3 is the
            // first that can show an ad.
            if (session <= minSessions)
            {
                return false;
            }

            int levelsPlayed = Manager.Get<LevelsManager>().levelsFinished;

            // Uses the finished-levels count from LevelsManager, so replaying old levels does not
            // raise it.
            if (levelsPlayed < minLevels)
            {
                return false;
            }

            var lastLevelPlayedNo = Manager.Get<LevelsManager>().lastPlayedLevelNo;

            // Dividers of 0 or 1 turn this check off; with 3, an ad can follow only levels 3, 6, 9
            // and so on.
            if (levelsDivider > 1)
            {
                if (lastLevelPlayedNo % levelsDivider != 0)
                {
                    return false;
                }
            }

            // Random.value lies between 0 and 1, so probability 1 always passes and 0.25 lets
            // about a quarter of the remaining requests through.
            if (UnityEngine.Random.value > probability)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// LevelsManager.IsSkippable reads this as a strict lower bound on failures.
        /// </summary>
        public int GetFailuresCountToSeeRewardedAd()
        {
            return safeModel.settings.GetInt(keyFailuresToSeeRewardedAd());
        }
    }

}
