/*
 * Creates one hidden sprite object per decoration spot and subscribes to four properties of each
 * spot. A DecorationId change redraws the spot's sprite, but only after AssignAllDecoration has
 * set _showDecoration. The coin, intel and gem triggers play their effects at the sprite's
 * position whether or not decorations are shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Melsatra;
using ZALNOLOR.Business;

namespace ZALNOLOR.Views
{
    // The decorations placed in the office, one per decoration spot (UserService.UserDecorationSpotList).
    // They show once the player has moved into the new office (the tutorial's SwitchBaseDialog2 calls
    // AssignAllDecoration); the gems a decoration earns are credited here when their pop ends.
    public class DecorationListView : BaseView
    {
        /// <summary>
        /// The handlers index this dictionary with the spot passed back as subscription state, so
        /// every spot that fires a change must have been added in Init.
        /// </summary>
        private Dictionary<UserDecorationSpot, SpriteRenderer> _decorationSpriteDict = new Dictionary<UserDecorationSpot, SpriteRenderer>();
        /// <summary>
        /// Until this is set, DecorationId changes are ignored and every sprite object stays
        /// inactive.
        /// </summary>
        private bool _showDecoration;

        public void Init()
        {
            foreach (var userDecorationSpot in UserService.UserDecorationSpotList)
            {
                // Each lambda below captures this copy of the spot.
                var spot = userDecorationSpot;

                // Each object is named after its decoration type and parented to this view. It
                // stays inactive until ShowDecoration finds a decoration for the spot.
                var decorationObject = new GameObject(spot.DecorationType);
                decorationObject.transform.SetParent(transform);
                decorationObject.SetActive(false);
                _decorationSpriteDict[spot] = decorationObject.AddComponent<SpriteRenderer>();

                // The spot is passed as state and comes back as the handler's object argument. The
                // returned subscriptions are handed to AddDisposable.
                AddDisposable(PropertyWeakSubscription.Subscribe<UserDecorationSpot, int>(spot, ( () => spot.DecorationId), OnDecorationIdChanged, spot));
                AddDisposable(PropertyWeakSubscription.Subscribe<UserDecorationSpot, int>(spot, ( () => spot.TriggerEarnCoin), OnTriggerEarnCoinChanged, spot));
                AddDisposable(PropertyWeakSubscription.Subscribe<UserDecorationSpot, int>(spot, ( () => spot.TriggerEarnIntel), OnTriggerEarnIntelChanged, spot));
                AddDisposable(PropertyWeakSubscription.Subscribe<UserDecorationSpot, int>(spot, ( () => spot.TriggerPopGem), OnTriggerPopGemChanged, spot));
            }

            // A player past this tutorial step sees decorations at once; anyone else waits until
            // the tutorial calls AssignAllDecoration.
            if (UserService.IsTutorialFinished("SwitchBaseDialog2"))
            {
                AssignAllDecoration();
            }
        }

        public void AssignAllDecoration()
        {
            _showDecoration = true;

            // The keys are exactly the spots collected in Init.
            foreach (var userDecorationSpot in _decorationSpriteDict.Keys)
            {
                ShowDecoration(userDecorationSpot);
            }
        }

        public void OnDecorationIdChanged(object userDecorationSpotObject)
        {
            if (_showDecoration)
            {
                ShowDecoration(userDecorationSpotObject as UserDecorationSpot);
            }
        }

        /// <summary>
        /// Only the change of the counter matters here; its value is never read.
        /// </summary>
        public void OnTriggerEarnCoinChanged(object userDecorationSpotObject)
        {
            EffectManager.EarnCoinEffect(_decorationSpriteDict[userDecorationSpotObject as UserDecorationSpot].transform.position);
        }

        public void OnTriggerEarnIntelChanged(object userDecorationSpotObject)
        {
            EffectManager.EarnIntelEffect(_decorationSpriteDict[userDecorationSpotObject as UserDecorationSpot].transform.position);
        }

        public void OnTriggerPopGemChanged(object userDecorationSpotObject)
        {
            var userDecorationSpot = userDecorationSpotObject as UserDecorationSpot;
            // The amount is read once and captured, so the gems credited in the callback match the
            // trigger's value even if it changes before the pop ends. A value of zero or less
            // plays no effect and credits nothing.
            int gem = userDecorationSpot.TriggerPopGem;
            if (gem > 0)
            {
                EffectManager.PopGemEffect(_decorationSpriteDict[userDecorationSpot].transform.position, gem, () =>
                {
                    UserService.EarnGem(gem);
                });
            }
        }

        private void ShowDecoration(UserDecorationSpot userDecorationSpot)
        {
            var decorationSprite = _decorationSpriteDict[userDecorationSpot];
            var decoration = userDecorationSpot.Decoration;

            // A spot with no decoration gets a null sprite and a hidden object.
            decorationSprite.sprite = decoration != null ? ViewManager.DecorationAtlas.GetSprite(decoration.Image) : null;
            decorationSprite.gameObject.SetActive(decoration != null);
        }
    }
}
