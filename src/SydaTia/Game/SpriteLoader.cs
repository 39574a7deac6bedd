/*
 * Loads a texture by name through the ImageLoader and wraps all of it in a new Sprite pivoted at
 * its centre.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class SpriteLoader : TSingleton<SpriteLoader>
    {
        public Sprite GetSpriteByName(string name)
        {
            Texture2D texture = ResLoader.Allocate("ImageLoader").LoadSync(name) as Texture2D;
            // Every call creates a fresh Sprite, even for the same name.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public void ResetImageSprite(string name, Image image)
        {
            image.sprite = GetSpriteByName(name);
        }
    }
}
