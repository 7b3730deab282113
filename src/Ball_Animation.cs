/*
 * Loops a pulse-and-wobble animation on the assigned child transform while the component is
 * enabled, using DOTween. OnEnable resets the transform and starts a coroutine that launches three
 * tweens every five seconds, and OnDisable stops the coroutine and kills the latest tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Ball_Animation : MonoBehaviour {

    [SerializeField]
    Transform m_ActionObject = null;

    Tween m_Scale = null;
    Tween m_Rotate_left = null;
    Tween m_Rotate_right = null;

    // Use this for initialization
    void Start () {
        // OnEnable, which runs before Start, has already started the loop.
	}

    private void OnEnable()
    {
        m_ActionObject.transform.localScale = Vector3.one;
        m_ActionObject.transform.localEulerAngles = Vector3.zero;
        StartCoroutine(AnimationAction());
    }

    IEnumerator AnimationAction()
    {
        while (true)
        {
            m_ActionObject.transform.localScale = Vector3.one;
            // Each cycle runs like this: four 0.4 s yoyo scale steps end at 1.6 s, the left tilt
            // runs from 1.6 to 2.6 s, the right tilt from 2.6 to 3.6 s, and then it rests until
            // the 5 s wait ends.
            m_Scale = m_ActionObject.DOScale(1.2f, 0.4f).SetLoops(4,LoopType.Yoyo);
            m_Rotate_left = m_ActionObject.DOLocalRotate(Vector3.forward * 20, 0.5f).SetLoops(2,LoopType.Yoyo).SetDelay(1.6f);
            m_Rotate_right = m_ActionObject.DOLocalRotate(-Vector3.forward * 20, 0.5f).SetLoops(2,LoopType.Yoyo).SetDelay(2.6f);

            yield return new WaitForSeconds(5);
        }
    }
    private void OnDisable()
    {
        StopAllCoroutines();
        if (m_Scale != null)
            m_Scale.Kill();
        if (m_Rotate_left != null)
            m_Rotate_left.Kill();
        if (m_Rotate_right != null)
            m_Rotate_right.Kill();
    }

}
