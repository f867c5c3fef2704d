/*
 * Mutable record of one character path step: grid spot, animation name, facing vector and teleport
 * flag.
 */
namespace ZALNOLOR.Views {
	public class CharacterPathObject {
		public IsoSpot IsoSpot;
		public string AnimationName;
		public UnityEngine.Vector3 Facing;
		public bool Teleport;

		public CharacterPathObject(IsoSpot isoSpot, string animationName, UnityEngine.Vector3 facing, bool teleport) {
			IsoSpot = isoSpot;
			AnimationName = animationName;
			Facing = facing;
			Teleport = teleport;
		}

		/// <summary>
		/// Reuses the step in place, and Teleport keeps its constructor value.
		/// </summary>
		public void Update(IsoSpot isoSpot, string animationName, UnityEngine.Vector3 facing) {
			IsoSpot = isoSpot;
			AnimationName = animationName;
			Facing = facing;
		}
	}
}
