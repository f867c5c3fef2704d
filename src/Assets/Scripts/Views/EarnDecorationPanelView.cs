/*
 * Fills in the name, description and earning line of a decoration. DecorationMenuPanelView shows
 * this panel and then calls Init with the decoration just bought.
 */
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // Shows the decoration just bought.
    public class EarnDecorationPanelView : BasePanelView
    {
        public Text DecorationNameText;
        public Text DescriptionText;
        // What it earns: "<amount> <currency> / <cooldown>"; empty for a decoration that earns nothing.
        public Text EarnText;

        public Decoration Decoration { get; set; }

        public void Init(Decoration decoration)
        {
            // Kept in the public Decoration property after Init.
            Decoration = decoration;

            DecorationNameText.text = UserService.GetOtherText("DecorationName", decoration.DecorationId);
            DescriptionText.text = UserService.GetOtherText("DecorationDescription", decoration.DecorationId);
            // An EarnCurrencyAmount of zero or less leaves this text empty; the cooldown is not
            // shown in that case.
            EarnText.text = decoration.EarnCurrencyAmount > 0
                ? Converters.ShortenNumberText(decoration.EarnCurrencyAmount) + " " + decoration.EarnCurrencyType + " / " + Converters.TimerText(decoration.EarnCooldownTime)
                : string.Empty;

            RefreshLanguage();
        }
    }
}
