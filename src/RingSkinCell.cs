/*
 * Subclass of Panel_SkinCell with empty Start and Update, so all behaviour comes from the base
 * cell.
 */
using UnityEngine;

[System.Serializable]
public class RingSkinCell : Panel_SkinCell {
    private void Start()
    {
        
    }
    private void Update()
    {

    }
}
