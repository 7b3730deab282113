/*
 * A skin cell type for rings with no members of its own; all of its behavior comes from
 * Panel_SkinCell.
 */
using UnityEngine;

public class RingSkinInfo : Panel_SkinCell {
}
