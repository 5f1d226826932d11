/*
 * Buffers up to five drag samples, skipping the first two after each clear, and reports oldest
 * minus newest across that window as the drag force.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragForce
{
    static int MAX_ITEM_COUNT = 5;
    static int DELAY = 1;
    int delayIndex;

    List<float> items = new List<float>();

    public void addItem(float item)
    {
        if (items.Count == MAX_ITEM_COUNT)
        {
            items.RemoveAt(0);
            items.Insert(MAX_ITEM_COUNT - 1, item);
        }
        else
        {
            // With DELAY 1, the first two calls only raise delayIndex to 2; the third sample is
            // the first one stored.
            if (delayIndex > DELAY)
            {
                items.Add(item);
            }
            else
            {
                delayIndex++;
            }
        }
    }

    public float getForce()
    {
        if (items.Count < 2)
        {
            return 0;
        }

        float first = items[0];
        float last = items[items.Count - 1];

        // The sign is the reverse of DragDirection; e.g. window [10,8,7,5,4] gives 10 - 4 = 6.
        return first - last;
    }

    public void clear()
    {
        delayIndex = 0;
        items.Clear();
    }
}
