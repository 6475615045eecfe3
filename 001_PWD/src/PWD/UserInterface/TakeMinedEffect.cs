/*
 * Spawns a pickup effect for collected resources. Play instantiates a prefab under the container,
 * tints its particle attractor with a material chosen by essence type, emits toward the target and
 * shows a +amount label. A coroutine then fades the label in and out, stops emission and destroys
 * the instance a few seconds later. Disabling the component stops those coroutines and removes the
 * container's children.
 */
using UnityEngine;
using PWD.Utils;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class TakeMinedEffect : UIControllerSubordinate<WorldmapUIController>
    {
        [SerializeField]
        private GameObject _prefab;
        [SerializeField]
        private Material _primeMat;
        [SerializeField]
        private Material _airMat;
        [SerializeField]
        private Material _fireMat;
        [SerializeField]
        private Material _poisonMat;
        [SerializeField]
        private Material _stoneMat;
        [SerializeField]
        private Material _waterMat;
        [SerializeField]
        private Material _woodMat;
        [SerializeField]
        private GameObject _container;

        
        public void Play(Vector3 position, Transform target, int amount, ResourceTypes resType, EssenceTypes? essTypes)
        {
            var instance = NGUITools.AddChild(_container, _prefab);
            instance.transform.position = position;

            // The prime material is the default for any non-essence resource, a missing essence
            // type or an essence type without a case below.
            var mat = _primeMat;
            if (resType == ResourceTypes.Essence && essTypes != null && essTypes.HasValue)
            {
                switch (essTypes.Value)
                {
                    case EssenceTypes.Air:
                        mat = _airMat;
                        break;
                    case EssenceTypes.Fire:
                        mat = _fireMat;
                        break;
                    case EssenceTypes.Poison:
                        mat = _poisonMat;
                        break;
                    case EssenceTypes.Stone:
                        mat = _stoneMat;
                        break;
                    case EssenceTypes.Water:
                        mat = _waterMat;
                        break;
                    case EssenceTypes.Wood:
                        mat = _woodMat;
                        break;
                }
            }
            var attractor = instance.GetComponentInChildrenRecursivly<ParticleAttractor>();
            attractor.Ps.GetComponent<Renderer>().material = mat;
            // The amount is used both as the emit count and as the label text; for example, 25 is
            // passed to Emit and the label shows +25.
            attractor.Emit(amount, target);

            var label = instance.GetComponentInChildrenRecursivly<UILabel>();
            if (label != null)
            {
                label.text = string.Format("+" + amount.ToString());
                label.gameObject.layer = base.gameObject.layer;
            }

            StartCoroutine(PlayAnimation(instance, attractor, label));
        }

        /// <summary>
        /// The label fades in from 0 over 0.5 s inside a 1 s wait, then fades out over 0.5 s, after
        /// which it is hidden and emission stops; the instance is destroyed 3 s later, about 4.5 s
        /// after the start.
        /// </summary>
        private System.Collections.IEnumerator PlayAnimation(GameObject instance, ParticleAttractor attractor, UILabel label)
        {
            instance.SetActive(true);
            var tween = TweenAlpha.Begin(label.gameObject, 0.5f, 1);
            tween.from = 0;
            yield return new WaitForSeconds(1);

            TweenAlpha.Begin(label.gameObject, 0.5f, 0);
            yield return new WaitForSeconds(0.5f);

            label.gameObject.SetActive(false);
            attractor.StopEmit();
            yield return new WaitForSeconds(3);

            Destroy(instance);
        }

        private void OnDisable()
        {
            if (!_container) return;

            StopAllCoroutines();
            _container.transform.RemoveAllChildren();
        }
    }
}
