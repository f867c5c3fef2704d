using System.Collections.Generic;
using UnityEngine;

namespace Melsatra
{
    // The sprites of a packed texture, looked up by name; an unknown name gives null.
    public class Atlas : MonoBehaviour
    {
        public List<Sprite> Sprites = new List<Sprite>();

        public Sprite GetSprite(string name)
        {
            return Sprites.Find(x => x.name == name);
        }
    }
}
