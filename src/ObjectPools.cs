/*
 * Holds two material pools and one image pool on a scene object and exposes them through the
 * static instance that Awake assigns. Each pool class supplies how its elements are created and
 * destroyed. The image pool also parks returned images, inactive, under a warehouse object.
 */
using Valtanix;
using Valtanix.UI;
using UnityEngine;
using UnityEngine.UI;

public class ObjectPools : MonoBehaviour
{
    [System.Serializable]
    public class MaterialObjectPool : BaseObjectPool<Material>
    {
        public Material materialSample;

        protected override Material CreateElement()
        {
            // Each pooled material is its own copy of the sample, so changing one leaves the
            // sample and the others untouched.
            Material obj = new Material(materialSample);
            return obj;
        }

        protected override void DestroyElement(Material obj)
        {
            Destroy(obj);
        }

        protected override void OnObjectReturned(Material obj)
        {
            base.OnObjectReturned(obj);
        }
    }

    [System.Serializable]
    public class ImagesPool : BaseObjectPool<Image>
    {
        public GameObject imageSample;
        public GameObject imagesWarehouse;
        
        protected override Image CreateElement()
        {
            GameObject newSampleObj = Instantiate<GameObject>(imageSample);
            
            Image obj = newSampleObj.GetComponent<Image>();
            return obj;
        }

        protected override void DestroyElement(Image obj)
        {
            Destroy(obj.gameObject);
        }

        protected override void OnObjectReturned(Image obj)
        {
            base.OnObjectReturned(obj);

            // Reparenting and then deactivating takes a returned image out of the layout it was
            // used in until it is handed out again.
            obj.transform.SetParent(imagesWarehouse.transform);
            obj.gameObject.SetActive(false);
        }
    }

    public static ObjectPools instance;

    public MaterialObjectPool morphMaterialPool;
    public MaterialObjectPool greyScaleMaterialPool;

    public ImagesPool imagesPool;

    private void Awake()
    {
        instance = this;
    }
}
