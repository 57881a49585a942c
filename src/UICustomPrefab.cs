/*
 * Creates the prefab as a zero-offset, unit-scale child the first time target is read and returns
 * that same instance afterwards. It starts active or inactive according to isActiveAtInstantiate
 * and is destroyed with this component.
 */
using UnityEngine;

public class UICustomPrefab : MonoBehaviour
{
    public GameObject prefab;

    private GameObject _target;

    public bool isActiveAtInstantiate = true;

    public GameObject target
    {
        get
        {
            if (_target==null)
            {
                _target = Instantiate(prefab, this.transform);
                _target.transform.localEulerAngles = Vector3.zero;
                _target.transform.localScale = Vector3.one;
                _target.transform.localPosition = Vector3.zero;
                _target.SetActive(isActiveAtInstantiate);
            }
            return _target;
        }

    }
    void OnDestroy()
    {
        Destroy(_target);
        prefab = null;
        
    }
}
