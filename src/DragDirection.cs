/*
 * Tracks the two most recent distinct drag samples and reports newest minus oldest as the drag
 * direction, or zero until two samples exist; clear empties the history.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragDirection
{
    static int MAX_ITEM_COUNT = 2;
    private float currentDirection;

    List<float> items = new List<float>();

    public void addItem(float item)
    {
        if (items.Count == MAX_ITEM_COUNT)
        {
            // A repeat of the newest sample is ignored, so the last nonzero direction holds; e.g.
            // items [3,5], adding 5 changes nothing, adding 4 gives [5,4] and direction -1.
            if (item != items[1])
            {
                items.RemoveAt(0);
                items.Insert(MAX_ITEM_COUNT - 1, item);
            }
        }
        else
        {
            items.Add(item);
        }
        currentDirection = getDirection();
    }

    public float getDirection()
    {
        if (items.Count < 2)
        {
            return 0;
        }

        float first = items[0];
        float last = items[items.Count - 1];
        return last - first;
    }

    public void clear()
    {
        items.Clear();
    }
}
