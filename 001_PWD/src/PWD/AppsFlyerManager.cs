/*
 * Sends in-app events to the AppsFlyer attribution service. Init must run first: it sets the dev
 * key and app id, reports the app launch, turns on debug mode in test clients, and only then marks
 * the manager ready. TrackRichEvent forwards an event name and a string dictionary, and drops the
 * event with a warning if Init has not run. Each nested class pairs an EVENT_NAME with a
 * GenerateData method that builds the matching attribute dictionary, and a caller passes both to
 * TrackRichEvent.
 */
using System.Collections.Generic;

namespace PWD
{
  public class AppsFlyerManager
  {
    // Application's AF key. After registering in AF service it's needed to publish first build using this key.
    private const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

    /// <summary>
    /// Set only at the end of Init and checked by TrackRichEvent, so events sent before Init are
    /// lost rather than queued.
    /// </summary>
    private bool _inited;

    public void Init()
    {
      AppsFlyer.setAppsFlyerKey(APPSFLYER_DEV_KEY);
      AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
      AppsFlyer.trackAppLaunch();
      AppsFlyer.setIsDebug(Core.Client.IsTest);

      _inited = true;
    }

    public void TrackRichEvent(string eventName, Dictionary<string, string> data)
    {
      if (!_inited)
      {
        Log.Warning(LogChannels.AppsFlyer, "AppsFlyer isn't inited. Cannot send event.");
        return;
      }

      AppsFlyer.trackRichEvent(eventName, data);
    }

    public class EventLevelAchieved
    {
      public const string EVENT_NAME = "af_level_achieved";

      private const string ATTRIBUTE_LEVEL = "af_level";
      private const string ATTRIBUTE_SCORE = "af_score";

      /// <summary>
      /// A negative level is only logged, and the data is still built and returned. The score uses
      /// the "F" fixed-point format, which gives two decimals under the invariant culture (12.5
      /// becomes "12.50") and follows the current culture's decimal separator.
      /// </summary>
      public static Dictionary<string, string> GenerateData(int level, float ext)
      {
        if (level < 0)
        {
          Log.Warning(LogChannels.AppsFlyer, "AppsFlyerManager. Event LevelAchieved. Level cannot be less than zero. Level: {0}", level);
        }
        return new Dictionary<string, string> {
          { ATTRIBUTE_LEVEL, level.ToString() },
          { ATTRIBUTE_SCORE, ext.ToString("F") }
        };
      }
    }

    public class EventLevel6Achieved
    {
      public const string EVENT_NAME = "af_level_6_achieved";

      /// <summary>
      /// Carries no attributes, so the event name alone is the signal. EventInvite, EventLogin and
      /// EventOpenedFromPush follow the same pattern.
      /// </summary>
      public static Dictionary<string, string> GenerateData()
      {
        return new Dictionary<string, string> {
        };
      }
    }

    public static class EventPurchase
    {
      public const string EVENT_NAME = "af_purchase";
      public const string ATTRIBUTE_REVENUE = "af_revenue";
      public const string ATTRIBUTE_CONTENT_TYPE = "af_content_type";
      public const string ATTRIBUTE_CONTENT_ID = "af_content_id";
      public const string ATTRIBUTE_QUANTITY = "af_quantity";
      public const string ATTRIBUTE_CURRENCY = "af_currency";

      public static Dictionary<string, string> GenerateData(decimal revenue, string contentType, string contentId, int quantity, string currency)
      {
        // Revenue is a decimal written with "F", so 4.99m becomes "4.99" and 5m becomes "5.00"
        // under the invariant culture. Quantity is written as a plain integer.
        return new Dictionary<string, string> {
          { ATTRIBUTE_REVENUE, revenue.ToString("F") },
          { ATTRIBUTE_CONTENT_TYPE, contentType },
          { ATTRIBUTE_CONTENT_ID, contentId },
          { ATTRIBUTE_QUANTITY, quantity.ToString() },
          { ATTRIBUTE_CURRENCY, currency }
        };
      }
    }

    public static class EventSpend
    {
      public const string EVENT_NAME = "af_spent_credits";
      public const string ATTRIBUTE_PRICE = "af_price";
      public const string ATTRIBUTE_CONTENT_TYPE = "af_content_type";
      public const string ATTRIBUTE_CONTENT_ID = "af_content_id";

      /// <summary>
      /// Price is an int and is written without decimals, unlike the revenue in EventPurchase.
      /// </summary>
      public static Dictionary<string, string> GenerateData(int price, string contentType, string contentId)
      {
        return new Dictionary<string, string> {
          { ATTRIBUTE_PRICE, price.ToString() },
          { ATTRIBUTE_CONTENT_TYPE, contentType },
          { ATTRIBUTE_CONTENT_ID, contentId }
        };
      }
    }

    public static class EventShare
    {
      public const string EVENT_NAME = "af_share";
      public const string ATTRIBUTE_DESCRIPTION = "af_description";

      public static Dictionary<string, string> GenerateData(string description)
      {
        return new Dictionary<string, string> {
          { ATTRIBUTE_DESCRIPTION, description }
        };
      }
    }

    public static class EventInvite
    {
      public const string EVENT_NAME = "af_invite";

      public static Dictionary<string, string> GenerateData()
      {
        return new Dictionary<string, string> {
        };
      }
    }

    public static class EventLogin
    {
      public const string EVENT_NAME = "af_login";

      public static Dictionary<string, string> GenerateData()
      {
        return new Dictionary<string, string> {
        };
      }
    }

    public static class EventRate
    {
      public const string EVENT_NAME = "af_rate";
      public const string ATTRIBUTE_RATING_VALUE = "af_rating_value";
      public const string ATTRIBUTE_CONTENT_TYPE = "af_content_type";
      public const string ATTRIBUTE_CONTENT_ID = "af_content_id";
      public const string ATTRIBUTE_MAX_RATING_VALUE = "af_max_rating_value";

      /// <summary>
      /// Always sends the same fixed values: rating and maximum rating both "1", content type
      /// "game" and a fixed content id. The event therefore records only that a rating happened.
      /// </summary>
      public static Dictionary<string, string> GenerateData()
      {
        return new Dictionary<string, string> {
          { ATTRIBUTE_RATING_VALUE, "1" },
          { ATTRIBUTE_CONTENT_TYPE, "game" },
          { ATTRIBUTE_CONTENT_ID, "pwdefenders2" },
          { ATTRIBUTE_MAX_RATING_VALUE, "1" },
        };
      }
    }

    public static class EventOpenedFromPush
    {
      public const string EVENT_NAME = "af_opened_from_push_notification";

      public static Dictionary<string, string> GenerateData()
      {
        return new Dictionary<string, string> {
        };
      }
    }
  }
}
