/*
 * A way of loading assets for ResourcesManager: at once, or asynchronously ending with
 * ResourcesManager.EndLoadOneResources.
 */
public interface IResourcesHandle
{
    void LoadResourceAsync(ResourceAssetData resData);

    ResourceAssetData LoadResourcesData(ResourceAssetData resData);
}
