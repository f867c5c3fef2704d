using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // Shows the decoration an event pull gave: new (owned and placed), or a duplicate turned into gems.
    public class EventDecorationDetailPanelView : BasePanelView
    {
        public Text DecorationNameText;
        public Text DescriptionText;
        // "NEW", or "+<amount> <currency>" for a duplicate.
        public Text ResultText;

        public Decoration Decoration { get; set; }

        public void Init(Decoration decoration, bool duplicateEventItem)
        {
            Decoration = decoration;

            DecorationNameText.text = UserService.GetOtherText("DecorationName", decoration.DecorationId);
            DescriptionText.text = UserService.GetOtherText("DecorationDescription", decoration.DecorationId);
            if (duplicateEventItem)
            {
                var currencyType = string.Empty;
                var currencyAmount = 0;
                UserService.GachaEventItemCompensation(ref currencyType, ref currencyAmount);
                ResultText.text = "+" + Converters.ShortenNumberText(currencyAmount) + " " + currencyType;
            }
            else
            {
                ResultText.text = "NEW";
            }

            RefreshLanguage();
        }
    }
}
