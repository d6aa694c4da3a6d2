/*
 * Holds an avatar sprite and an isRandom flag (true unless passed otherwise) as a drawable entry
 * whose draw chance is always zero.
 */
using UnityEngine;

namespace ZENVINIA
{
    public class AvatarEntry : IDrawableEntry
    {
        public AvatarEntry(Sprite sprite, bool isRandom = true)
        {
            this.sprite = sprite;
            this.isRandom = isRandom;
        }

        public override float ChanceToDraw
        {
            get { return 0; }
        }

        public bool isRandom { get; private set; }

        public Sprite sprite { get; private set; }
    }
}
