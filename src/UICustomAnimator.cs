/*
 * Instantiates the effect prefab as a child with a reset local transform on the first Play, then
 * reuses it and drives its Animator by state name. Reset sends it to the idle state, but only
 * after the effect exists.
 */
using UnityEngine;

public class UICustomAnimator : MonoBehaviour
{
    public GameObject effect;

    private GameObject _effect;
    private Animator _animator;

    public void Play(string animation)
    {
        if (_effect == null)
        {
            _effect = Instantiate(effect, this.transform);
            _animator = _effect.GetComponent<Animator>();

            _effect.transform.localScale = Vector3.one;
            _effect.transform.localPosition = Vector3.zero;
            _effect.transform.localEulerAngles = Vector3.zero;
        }
        _animator.Play(animation);
    }

    public void Reset()
    {
        if (_animator != null)
        {
            _animator.Play("idle");
        }
    }

    void OnDestroy()
    {
        Destroy(_effect);
        _effect = null;
        effect = null;
    }
}
