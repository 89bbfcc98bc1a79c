/*
 * Keeps a reusable set of instances of a prefab component, parked at a fixed position under a
 * fixed parent while unused. Initialize resets the serialized elements and tops the list up to
 * initialElements. Provide hands out the first unused element and grows the pool through the
 * Zenject container when none is free. Free returns an element, and the isUsed flag on each
 * element marks which ones are handed out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Utils.Pools
{
    public class Pool<T>: MonoBehaviour where T : MonoBehaviour
    {
        [Header("Injection")]
        public SceneContext sceneContext;

        [Header("Parameters")]
        public Vector3 pooledPosition;
        /// <summary>
        /// Target count for Initialize; a value at or below the number of serialized elements adds
        /// nothing.
        /// </summary>
        public int initialElements;

        [Header("References")]
        public Transform pooledParent;

        [Header("Resources")]
        public T prefab;
        /// <summary>
        /// Every element the pool knows, free or in use; Expand appends at the end, and Find and
        /// FindFree scan from the start.
        /// </summary>
        public List<PoolElement> pooledElements;

        /// <summary>
        /// Container used to instantiate prefabs; Initialize replaces it with the scene context's
        /// container when one is assigned.
        /// </summary>
        [Inject(Id = "MainContainer")]
        private DiContainer _zenject;

        [Serializable]
        public class PoolElement
        {
            public T sceneObject;
            public bool isUsed = false;
        }

        /// <summary>
        /// Listed elements are marked free and moved under the parked parent here, but they are not
        /// deactivated.
        /// </summary>
        public virtual void Initialize()
        {
            if(sceneContext != null)
            {
                _zenject = sceneContext.Container;
            }
            for(int i = 0; i < pooledElements.Count; i++)
            {
                var poolElement = pooledElements[i];
                poolElement.isUsed = false;
                poolElement.sceneObject.transform.position = pooledPosition;
                poolElement.sceneObject.transform.SetParent(pooledParent);
            }

            // With initialElements 5 and 7 listed elements this is Expand(-2), whose loop does not
            // run; with 5 and 2 it creates 3.
            Expand(initialElements-pooledElements.Count);
        }

        /// <summary>
        /// Parks and deactivates obj and adds it as a free element, always returning true; an
        /// object already listed gets a second element.
        /// </summary>
        public bool Register(T obj)
        {
            var poolElement = new PoolElement
            {
                sceneObject = obj,
                isUsed = false
            };
            obj.transform.position = pooledPosition;
            obj.transform.SetParent(pooledParent);
            obj.gameObject.SetActive(false);

            pooledElements.Add(poolElement);
            return true;
        }

        /// <summary>
        /// Destroys the GameObject of the first element holding obj, and returns false without
        /// destroying anything when obj is not pooled. Returning right after Remove keeps the loop
        /// from running on over the changed list.
        /// </summary>
        public bool Unregister(T obj)
        {
            for(int i = 0; i < pooledElements.Count; i++)
            {
                var poolElement = pooledElements[i];
                if(poolElement.sceneObject == obj)
                {
                    pooledElements.Remove(poolElement);
                    Destroy(obj.gameObject);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Activation happens here because Register and Free both leave parked objects inactive.
        /// </summary>
        public T Provide()
        {
            var obj = FindFree();
            if (obj == null)
            {
                // Expand returns the new object, and Find maps it back to the element Register
                // appended.
                var t = Expand();
                obj = Find(t);
            }


            obj.isUsed = true;
            obj.sceneObject.gameObject.SetActive(true);
            return obj.sceneObject;
        }

        /// <summary>
        /// Instantiating through the container fills the injected fields of the new object; since
        /// Register appends, the last entry is the object just added.
        /// </summary>
        public T Expand()
        {
            var t = _zenject.InstantiatePrefab(prefab).GetComponent<T>();
            Register(t);

            return pooledElements[pooledElements.Count-1].sceneObject;
        }

        public void Expand(int amount)
        {
            for(int i = 0; i < amount; i++)
            {
                Expand();
            }
        }

        /// <summary>
        /// Returns false when obj is not in the pool; freeing an already free object just repeats
        /// the parking steps.
        /// </summary>
        public bool Free(T obj)
        {
            var pooledElement = Find(obj);
            if(pooledElement != null)
            {
                pooledElement.isUsed = false;
                pooledElement.sceneObject.gameObject.SetActive(false);
                pooledElement.sceneObject.transform.SetParent(pooledParent);
                pooledElement.sceneObject.transform.position = pooledPosition;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Frees every element, used or not, working from a copy of the object list.
        /// </summary>
        public void FreeAll()
        {
            var elements = new List<T>();
            for (int i = 0; i < pooledElements.Count; i++)
            {
                elements.Add(pooledElements[i].sceneObject);
            }
            for(int i = 0; i < elements.Count; i++)
            {
                Free(elements[i]);
            }
        }

        private PoolElement Find(T obj)
        {
            for(int i = 0; i < pooledElements.Count; i++)
            {
                if(pooledElements[i].sceneObject == obj)
                {
                    return pooledElements[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when every element is in use or the list is empty.
        /// </summary>
        private PoolElement FindFree()
        {
            for(int i = 0; i < pooledElements.Count; i++)
            {
                if(!pooledElements[i].isUsed)
                {
                    return pooledElements[i];
                }
            }

            return null;
        }
    }
}
