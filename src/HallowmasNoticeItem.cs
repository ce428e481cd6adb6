/*
 * Shows one award icon: each Init overload passes its config's iconPath to LoadIcon, which loads
 * the texture asynchronously and wraps it in a sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallowmasNoticeItem : MonoBehaviour
{
	public Image headIcon;

	void Start ()
	{
	
	}

    public void Init(PlayerHeadIconConfig conf)
    {
        LoadIcon(conf.iconPath);
    }

    public void Init(PlayerSkinInfoConfig conf)
    {
        LoadIcon(conf.iconPath);
    }

    public void Init(PlayerTrailInfoConfig conf)
    {
        LoadIcon(conf.iconPath);
    }

    private void LoadIcon(string path)
    {
        ResourcesManager.Instance.LoadResourcesDataAsync(path, (ResourceAssetData data) =>
        {
            // A load with no data leaves the current sprite in place. Otherwise the sprite covers
            // the whole texture, for example Rect(0,0,128,128) for a 128x128 texture, with its
            // pivot at the centre.
            if (data.MemoryData != null)
            {
                Texture2D iconTexture = (Texture2D)data.MemoryData;
                headIcon.sprite = Sprite.Create(iconTexture, new Rect(0f, 0f, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
            }
        });
    }
}
