/*
 * Sits on the UIPlayerCamera view: puts one role skin in front of the view's camera and hands out
 * the camera's render texture for a RawImage.
 */
using UnityEngine;
using GALMETOR;

public class ShowPlayerInUI : MonoBehaviour
{
    public Camera playerCamera;
    public GameObject playerPoint;
    GameObject player;

    public void Initialize(int skinID)
    {
        if (player != null)
        {
            Destroy(player);
        }
        PlayerSkinInfoConfig config = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>().GetItemFromFieldValue("id", skinID.ToString());
        player = GetInstanceObject.GetInstance(playerPoint, "Player" + skinID, config.prefabPath);
    }

    public RenderTexture GetRenderTexture()
    {
        if (playerCamera.targetTexture == null)
        {
            playerCamera.targetTexture = new RenderTexture(256, 256, 24);
        }
        return playerCamera.targetTexture;
    }
}
