/*
 * Lists idle henchmen as elements the player can pick for a target henchman spot. Init walks
 * UserService.IdleHenchmanList, reusing an element whose HenchmanId matches and creating one
 * otherwise, then orders the elements to follow the list. It resets the scroll offset, registers
 * UpdateInfo as an update job on this GameObject and refreshes texts. Init never removes elements;
 * that happens only through RemoveElementView.
 */
namespace ZALNOLOR.Views {
	public class SwitchHenchmanMenuPanelView : BasePanelView {
		public UnityEngine.UI.LayoutGroup SwitchHenchmanElementGrid;
		public UnityEngine.GameObject SwitchHenchmanElementPrefab;
		public System.Collections.Generic.List<SwitchHenchmanElementView> List = new System.Collections.Generic.List<SwitchHenchmanElementView>();

		private ZALNOLOR.Business.UserHenchmanSpot _targetUserHenchmanSpot;

		/// <summary>
		/// Also called again after a dismissal, so it has to cope with elements that already exist.
		/// </summary>
		public void Init(ZALNOLOR.Business.UserHenchmanSpot targetUserHenchmanSpot) {
			_targetUserHenchmanSpot = targetUserHenchmanSpot;
			var siblingIndex = 0;
			foreach (var userHenchman in UserService.IdleHenchmanList) {
				var switchHenchmanElementView = System.Linq.Enumerable.FirstOrDefault(List, (x) => {
					return x.UserHenchman.HenchmanId == userHenchman.HenchmanId;
				});
				if (switchHenchmanElementView == null) {
					switchHenchmanElementView = CreateElementView(userHenchman, targetUserHenchmanSpot);
					List.Add(switchHenchmanElementView);
				} else {
					switchHenchmanElementView.Init(userHenchman, targetUserHenchmanSpot);
				}
				// The n-th idle henchman gets sibling index n-1; elements whose henchman is not in
				// the list end up after all of these.
				switchHenchmanElementView.transform.SetSiblingIndex(siblingIndex);
				siblingIndex++;
			}
			// Takes the first VerticalLayoutGroup found under this panel and sets its vertical
			// offset to 0, so the list reopens at its start.
			var rectTransform = GetComponentInChildren<UnityEngine.UI.VerticalLayoutGroup>().GetComponent<UnityEngine.RectTransform>();
			rectTransform.anchoredPosition = new UnityEngine.Vector2(rectTransform.anchoredPosition.x, 0f);
			UpdateManager.AddUpdateJob(base.gameObject, new ZALNOLOR.Managers.UpdateManager.Job(UpdateInfo));
			RefreshLanguage();
		}

		public void UpdateInfo() {
			foreach (var switchHenchmanElementView in List) {
				switchHenchmanElementView.UpdateHenchmanInfo();
			}
		}

		// A henchman who is busy (trading, fighting, wounded, on a quest) keeps his desk or his place on the bench.
		public bool CanMove(ZALNOLOR.Business.UserHenchman userHenchman) {
			return userHenchman.IsAvailable && !UserService.IsHoldingMission(userHenchman);
		}

		// Sends the desk's henchman to the bench.
		public void OnBenchButtonClick() {
			// Does nothing when the spot is empty or its henchman cannot move.
			var seatedHenchman = _targetUserHenchmanSpot.UserHenchman;
			if (seatedHenchman == null || !CanMove(seatedHenchman)) {
				return;
			}
			SoundManager.PlayButtonGeneral();
			UserService.DismissHenchman(seatedHenchman);
			// Rebuilds the list so it reflects the henchman just dismissed.
			Init(_targetUserHenchmanSpot);
		}

		public SwitchHenchmanElementView CreateElementView(ZALNOLOR.Business.UserHenchman userHenchman, ZALNOLOR.Business.UserHenchmanSpot targetUserHenchmanSpot) {
			var elementGo = UnityEngine.Object.Instantiate(SwitchHenchmanElementPrefab);
			// SetParent keeps the world scale by default, which can change the local scale under a
			// scaled canvas, so the next line restores it to one.
			elementGo.transform.SetParent(SwitchHenchmanElementGrid.transform);
			elementGo.transform.localScale = UnityEngine.Vector3.one;
			var elementView = elementGo.GetComponent<SwitchHenchmanElementView>();
			elementView.Init(userHenchman, targetUserHenchmanSpot);
			return elementView;
		}

		public void RemoveElementView(ZALNOLOR.Business.UserHenchman userHenchman) {
			var switchHenchmanElementView = System.Linq.Enumerable.FirstOrDefault(List, (x) => {
				return x.UserHenchman.HenchmanId == userHenchman.HenchmanId;
			});
			if (switchHenchmanElementView == null) {
				return;
			}
			List.Remove(switchHenchmanElementView);
			UnityEngine.Object.Destroy(switchHenchmanElementView.gameObject);
		}

		/// <summary>
		/// Element subscriptions are cleared before the panel closes; the elements stay in List for
		/// the next Init.
		/// </summary>
		public override void Close(bool dispose = true) {
			foreach (var switchHenchmanElementView in List) {
				switchHenchmanElementView.ClearDisposables();
			}
			base.Close(dispose);
		}

		public override void RefreshLanguage() {
			foreach (var switchHenchmanElementView in List) {
				switchHenchmanElementView.RefreshLanguage();
			}
			base.RefreshLanguage();
		}
	}
}
