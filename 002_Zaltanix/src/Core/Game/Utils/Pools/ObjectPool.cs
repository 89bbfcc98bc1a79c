using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Utils.Pools
{
    /// <summary>
    /// The GameObject version of Pool: a list of copies of one prefab, each flagged used or free,
    /// that creates another copy whenever every element is in use.
    /// </summary>
    public class ObjectPool : MonoBehaviour
    {
        [Header("Injection")]
        public SceneContext sceneContext;

        [Header("Parameters")]
        public Vector3 pooledPosition;
        public int initialElements;

        [Header("References")]
        public Transform pooledParent;

        [Header("Resources")]
        public GameObject prefab;
        public List<PoolElement> pooledElements = new List<PoolElement>();

        [Inject(Id = "MainContainer")]
        private DiContainer _zenject;

        [Serializable]
        public class PoolElement
        {
            public GameObject sceneObject;
            public bool isUsed = false;
        }

        /// <summary>
        /// Elements already in the list are marked free and moved to the pooled position and
        /// parent, then the pool is filled up to initialElements.
        /// </summary>
        public void Initialize()
        {
            if (sceneContext != null)
            {
                _zenject = sceneContext.Container;
            }
            for (int i = 0; i < pooledElements.Count; i++)
            {
                var poolElement = pooledElements[i];
                poolElement.isUsed = false;
                poolElement.sceneObject.transform.position = pooledPosition;
                poolElement.sceneObject.transform.SetParent(pooledParent);
            }

            for (int i = pooledElements.Count; i < initialElements; i++)
            {
                Expand();
            }
        }

        /// <summary>
        /// Takes the first free element in list order; if none is free, one new copy is created
        /// and handed out.
        /// </summary>
        public GameObject Provide()
        {
            var element = FindFree();
            if (element == null)
            {
                element = Expand();
            }

            element.isUsed = true;
            element.sceneObject.SetActive(true);
            return element.sceneObject;
        }

        /// <summary>
        /// Returns false for an object this pool does not hold, and changes nothing in that case.
        /// </summary>
        public bool Free(GameObject obj)
        {
            for (int i = 0; i < pooledElements.Count; i++)
            {
                var element = pooledElements[i];
                if (element.sceneObject == obj)
                {
                    element.isUsed = false;
                    obj.SetActive(false);
                    obj.transform.SetParent(pooledParent);
                    obj.transform.position = pooledPosition;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The copy is created through the container, so its injection fields get filled, and is
        /// added free and inactive.
        /// </summary>
        private PoolElement Expand()
        {
            GameObject obj = _zenject.InstantiatePrefab(prefab);
            obj.transform.position = pooledPosition;
            obj.transform.SetParent(pooledParent);
            obj.SetActive(false);

            var element = new PoolElement { sceneObject = obj };
            pooledElements.Add(element);
            return element;
        }

        private PoolElement FindFree()
        {
            for (int i = 0; i < pooledElements.Count; i++)
            {
                if (!pooledElements[i].isUsed)
                {
                    return pooledElements[i];
                }
            }
            return null;
        }
    }
}
