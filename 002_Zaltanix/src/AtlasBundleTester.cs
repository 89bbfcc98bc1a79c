/*
 * Spawns a copy of the chosen asset under parent every maxTime seconds, loading it through the
 * injected asset provider and keeping each copy in a list. Key 1 posts an ExitSceneEvent on the
 * message bus. Key 2 releases the newest copy's resource by its instance name and drops the copy
 * from the list.
 */
using Zaltanix.Core.Game.Kernel.Event;
using Zaltanix.Messaging;

using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class AtlasBundleTester : MonoBehaviour
{
    public enum AssetName {
        redGoldIcon,
        goldIcon,
        Slime_Blue
    }

    [Inject]
    private Zaltanix.Core.Game.AssetsProviders.IAssetProvider assetProvider;

    [Inject]
    private IMessageBus bus;

    public GameObject parent;
    public AssetName asset;

    float time = 0; 
    public float maxTime = 5;
    List<GameObject> instances = new List<GameObject>();

    void Start () {
    }
	
    void Update () {
        time += Time.deltaTime;
        if (time > maxTime) {
            var instance = assetProvider.ProvideResourceByName<GameObject>(asset.ToString());
            instance = Instantiate<GameObject>(instance, parent.transform, true);
            instances.Add(instance);
            time = 0;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1)) {
            bus.Notify<ExitSceneEvent>(new ExitSceneEvent());
        }

        if (Input.GetKeyDown(KeyCode.Alpha2) && instances.Count > 0) {
            // The instance name carries a "(Clone)" suffix, which FromBundleProvider strips before
            // its lookup; the GameObject itself is not destroyed here.
            assetProvider.UnloadResource(instances[instances.Count - 1].name);
            instances.RemoveAt(instances.Count - 1);
        }
	}
}
