/*
 * Maps a text key, used as the MongoDB id, to translations keyed by language name. It returns a
 * translation with named placeholders filled in, falling back to English and then to the bracketed
 * key.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class LocaleRecord
	{
		[BsonId, Member(1)]
		public string Key;

		[Member(2)]
		public Dictionary<string, string> Localizations = new Dictionary<string, string>();

        private const string DEFAULT_MESSAGE_LANG = "English";        
        /// <summary>
        /// Example: with Localizations {"English": "Hi {name}"}, lang "German" and params {name:
        /// "Ann"}, the missing German entry switches lang to English and the result is "Hi Ann". If
        /// English is missing too, the result is "[Key]".
        /// </summary>
        public string GetLocalizedMessage(string lang, Dictionary<string, string> formatParams = null)
        {
            if (string.IsNullOrEmpty(lang) || !Localizations.ContainsKey(lang))
            {
                lang = DEFAULT_MESSAGE_LANG;
            }
            
            string msg;
            if (Localizations.TryGetValue(lang, out msg))
            {
                if (formatParams != null && formatParams.Count > 0)
                {
                    foreach (var p in formatParams)
                    {
                        if (!string.IsNullOrEmpty(p.Key))
                        {
                            // Plain text replacement, not string.Format, so other braces stay as
                            // written. A null value removes the placeholder, and empty keys are
                            // skipped.
                            msg = msg.Replace("{" + p.Key + "}", p.Value ?? string.Empty);
                        }
                    }
                }
                return msg;
            }
            
            return string.Format("[{0}]", Key);
        }
	}
}
