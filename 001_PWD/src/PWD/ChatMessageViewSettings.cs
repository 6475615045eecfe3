/*
 * Turns ChatMessage objects into colored markup strings for display, using colors set on a
 * ScriptableObject asset. Announcements fill a localized template, keyed by the operation, with
 * the sender name and an item title colored by rarity. Plain messages become a colored bold name
 * followed by the text. The markup uses [RRGGBB]...[-] color tags and [b]...[/b] bold tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PWD
{
    [CreateAssetMenu(fileName = "ChatMessageSettings", menuName = "UI/Chat Message")]
    public class ChatMessageViewSettings : ScriptableObject
    {
        private const string ChatAnnounceUnknownItem = "chat_announce_unknown_item";

        [SerializeField] protected Color playerNameColor;
        [SerializeField] protected Color announceTextColor;
        /// <summary>
        /// Indexed by rarity; a rarity past the list's end falls back to white.
        /// </summary>
        [SerializeField] protected List<Color> rarityColors;

        public string FormatMessage(ChatMessage message)
        {
            if (message == null)
                return string.Empty;

            if (message.Announce != null)
                return FormatAnnounce(message);

            return FormatPlayer(message);
        }

        private string FormatAnnounce(ChatMessage message)
        {
            string hexPlayerName = ColorUtility.ToHtmlStringRGB(playerNameColor);
            string senderName = string.Format("[{0}][b]{1}[/b][-]", hexPlayerName, message.SenderName);

            string paramString;
            var cardType = SettingsStorage.GetCardType(message.Announce.StrParam);
            // An item id with no card type shows a localized placeholder instead of a title.
            if (cardType == null)
            {
                paramString = TextManager.GetText(ChatAnnounceUnknownItem);
            }
            else
            {
                // An IntParam of 0 or less falls back to the card type's base rarity.
                int rarity = (message.Announce.IntParam > 0)
                    ? message.Announce.IntParam
                    : cardType.BaseRarity;

                // With three colors in the list, rarity 3 or higher is shown white.
                var rarityColor = (rarity < rarityColors.Count) 
                    ? rarityColors[rarity] 
                    : Color.white;

                string hexRarityColor = ColorUtility.ToHtmlStringRGB(rarityColor);
                string itemTitle = TextManager.GetText(cardType.TitleKey);
                paramString = string.Format("[{0}][b]{1}[/b][-]", hexRarityColor, itemTitle);
            }

            // Matches the lowercased operation name that ChatManager.SendAnnounce sends.
            string opKey = "chat_announce_" + message.Announce.Operation;
            string hexAnnounceTextColor = ColorUtility.ToHtmlStringRGB(announceTextColor);
            // The template receives the sender first and the item second.
            string body = TextManager.ParseAndFormat(opKey, senderName, paramString);

            string result = string.Format("[{0}]{1}[-]", hexAnnounceTextColor, body);
            return result;
        }

        private string FormatPlayer(ChatMessage message)
        {
            string hexPlayerName = ColorUtility.ToHtmlStringRGB(playerNameColor);
            string result = string.Format("[{0}][b]{1}[/b]:[-] {2}", hexPlayerName, message.SenderName, message.Message);
            return result;
        }
    }
}
