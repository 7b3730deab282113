/*
 * A skin cell type with no members of its own; all of its behavior comes from Panel_SkinCell.
 */
using UnityEngine;

public class BallSkinInfo : Panel_SkinCell {
}
