/*
 * Declares a MonoBehaviour with a public Init method that has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_LevelCell : MonoBehaviour {

    public void Init()
    {

    }
}
