/*
 * Adds a per-row shape and horizontal shift to an endless swap scroll. Awake records, for each
 * child's starting row (slot), its y position relative to the parent, its x position and its
 * sprite's four vertex offsets. After the base Move, each child between two slots is blended from
 * the lower slot's recorded values toward the upper slot's. This lets rows morph as they scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEndlessSwapOffsetScroll : UIEndlessSwapScroll {

    float[] slotY;
    float[] xPos;
    Vector2[,] vertsOffset;
    const int VERTS_COUNT = 4;
    Vector3 tempPos = new Vector3();
    List<UISprite> mSprites = new List<UISprite>();

    public override void Awake()
    {
        base.Awake();
        slotY = new float[childCount];
        xPos = new float[childCount];
        vertsOffset = new Vector2[childCount, VERTS_COUNT];
        for (int i = 0; i < childCount; i++)
        {
            var sprite = mChildren[i].GetComponent<UISprite>();
            mSprites.Add(sprite);
            // Adds this transform's y so slots are compared in the same space that Move uses for
            // itemY.
            slotY[i] = mChildren[i].localPosition.y + transform.localPosition.y;
            xPos[i] = mChildren[i].localPosition.x;
            for (int j = 0; j < VERTS_COUNT; j++)
            {
                // Arrays are indexed by child or slot first and then, in vertsOffset, by vertex,
                // so vertsOffset[i, j] is slot i's j-th vertex offset.
                vertsOffset[i, j] = sprite.vertsOffset[j];
            }
        }
    }

    public override void Move()
    {
        base.Move();
        float itemY;
        float per;
        for (int i = 0; i < childCount; i++)
        {
            itemY = mChildren[i].localPosition.y + transform.localPosition.y;
            // Starts at 1 so that j-1 exists. The first slot in index order that lies below the
            // child is taken as the lower end, and the child is blended between slot j and slot
            // j-1.
            for (int j = 1; j < childCount; j++)
            {
                if (itemY > slotY[j])
                {
                    // per is the fraction of one rowSpacing above slot j. For example, slotY[j] =
                    // -100, rowSpacing = 100 and itemY = -40 give per = 0.6, so x becomes
                    // 0.6·(xPos[j-1] - xPos[j]) + xPos[j].
                    per = ((itemY - slotY[j]) / rowSpacing);
                    for (int k = 0; k < VERTS_COUNT; k++) {
                        // Only vertices that differ between the two slots are updated, which skips
                        // SetVertexOffset calls for unchanged corners.
                        if (vertsOffset[j,k] != vertsOffset[j-1,k])
                        {
                            mSprites[i].SetVertexOffset(k, Vector2.Lerp(vertsOffset[j, k], vertsOffset[j - 1, k], per));
                        }
                    }
                    if (xPos[j-1] != xPos[j])
                    {
                        tempPos.x = per * (xPos[j - 1] - xPos[j]) + xPos[j];
                        tempPos.y = mChildren[i].localPosition.y;
                        // Only x is blended. y is copied back unchanged so the base scroll keeps
                        // control of vertical movement.
                        mChildren[i].localPosition = tempPos;
                    }
                    break;
                }
            }
        }
    }

}
