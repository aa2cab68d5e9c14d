namespace Yarn.Unity.Example
{
    using UnityEngine;

    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteSwitcher : MonoBehaviour
    {
        [System.Serializable]
        public struct SpriteInfo
        {
            public string name;
            public Sprite sprite;
        }

        public SpriteInfo[] sprites;

        /// <summary>
        /// Called from Yarn as a command on this object, with the sprite's name as the argument.
        /// </summary>
        [YarnCommand("setsprite")]
        public void UseSprite(string spriteName)
        {
            // Find a sprite in our list with the right name
            Sprite spriteToUse = null;

            foreach (var spriteInfo in sprites)
            {
                // Exact, case-sensitive match. With duplicate names the first entry wins, and an
                // entry whose sprite is unset counts as not found.
                if (spriteInfo.name == spriteName)
                {
                    // found it! Remember it and stop looking.
                    spriteToUse = spriteInfo.sprite;
                    break;
                }
            }

            // Did we find a sprite?
            if (spriteToUse == null)
            {
                // We didn't, oops
                Debug.LogErrorFormat("Can't find sprite named {0}!", spriteName);
                return;
            }

            // We found a sprite, so update our sprite renderer
            GetComponent<SpriteRenderer>().sprite = spriteToUse;

        }
    }
}
