/*
 * Scrolls a strip of background pieces leftwards and keeps it filled to at least layerMinWidth.
 * Start creates the list and calls UpdateBG(0), which fills the empty layer; each later UpdateBG
 * call moves every piece, destroys pieces that have left on the left, then refills. _currentWidth
 * tracks the x of the right edge of the last piece. Successive pieces alternate between two z
 * depths.
 */
using UnityEngine;
using System.Collections.Generic;

public class CBGLayer : MonoBehaviour
{
    public CBGItem[] bgItemTemplates;
    [HideInInspector]
    public float layerMinWidth;
    private float _currentWidth;
    private List<CBGItem> _bgItems;
    public float depth= 1.0f;
    private float axisZ = 0.05f;
	// Use this for initialization
	void Start ()
    {
        _currentWidth = 0f;
        _bgItems = new List<CBGItem>();    
        UpdateBG(0);
	}

    /// <summary>
    /// Moves each piece left by distance scaled by depth, so a depth of 0.5 and a distance of 4
    /// move pieces 2 units. The loop runs backwards so RemoveAt does not skip the next piece.
    /// </summary>
    public void UpdateBG(float distance)
    {
        float dis = distance * depth;
        for (int i = _bgItems.Count - 1; i >= 0; i--)
        {
            CBGItem item = _bgItems[i];
            item.transform.localPosition -= new Vector3(dis, 0, 0);
            // A piece is dropped only once its right edge, x plus itemWidth, is left of zero.
            if (item.transform.localPosition.x + item.itemWidth < 0)
            {
                _bgItems.RemoveAt(i);
                Destroy(item.gameObject);
            }
        }
        // The strip's right edge moves by the same amount as the pieces.
        _currentWidth -= dis;
        CheckAndCreateItem();
    }

    void CheckAndCreateItem()
    {
        // Each call adds one piece and calls itself again until the width is reached.
        if (_currentWidth >= layerMinWidth)
            return;

        int index = Random.Range(0, bgItemTemplates.Length);
        CBGItem item = Instantiate(bgItemTemplates[index]) as CBGItem;
        item.gameObject.SetActive(true);
        item.transform.parent = this.transform;

        float lastItemPosX = 0;
        if (_bgItems.Count != 0)
        {
            // The new piece starts where the last piece ends; in an empty layer it starts at 0.
            lastItemPosX = _bgItems[_bgItems.Count - 1].itemWidth + _bgItems[_bgItems.Count - 1].transform.localPosition.x;
        }
        // With the starting value, pieces get z -0.05, 0.05, -0.05 and so on.
        axisZ = -axisZ;
        item.transform.localPosition = new Vector3(lastItemPosX, 0, axisZ);
        _currentWidth += item.itemWidth;
        _bgItems.Add(item);

        CheckAndCreateItem();
    }

	// Update is called once per frame
	void Update ()
    {
	}
}
