using System.Collections;
using Zaltanix.Core.Game.Utils.Pools;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Zombies.UI.Widgets
{
    /// <summary>
    /// The bar over a room being plundered, taken from its pool. Once the plunder is done its
    /// finish effect plays, and hiding then waits for the effect before giving the widget back.
    /// </summary>
    public class PlunderWidget : MonoBehaviour
    {
        public Image progressImage;
        public GameObject finishFx;
        public float finishFxDuration = 1f;

        private ObjectPool _pool;

        public void SetPool(ObjectPool pool)
        {
            _pool = pool;
        }

        public void Show(Vector3 worldPosition)
        {
            transform.position = worldPosition;
            progressImage.fillAmount = 0;
            finishFx.SetActive(false);
        }

        public void SetProgress(float progress)
        {
            progressImage.fillAmount = progress;
        }

        public void ShowPlunderWidgetFinishFx()
        {
            finishFx.SetActive(true);
        }

        public void Hide()
        {
            if (finishFx.activeSelf)
            {
                StartCoroutine(FreeAfterFinishFx());
            }
            else
            {
                _pool.Free(gameObject);
            }
        }

        private IEnumerator FreeAfterFinishFx()
        {
            yield return new WaitForSeconds(finishFxDuration);
            finishFx.SetActive(false);
            _pool.Free(gameObject);
        }
    }
}
