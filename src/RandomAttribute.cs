/*
 * Button component that calls RandomAttributeValue on click. GetRandomList splits a total into a
 * list of random parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RandomAttribute : MonoBehaviour
{
    private Button _button;

    private void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(RandomAttributeValue);
    }

    private void RandomAttributeValue()
    {
    }

    private List<int> GetRandomList(int count, int splitCount)
    {
        System.Random random = new System.Random();
        List<int> list = new List<int>();

        do
        {
            // Each part is between 1 and splitCount - 1, because the upper bound of Next is
            // exclusive.
            int value = random.Next(1, splitCount);

            if (value > 0)
            {
                list.Add(value);
            }
        }
        while (list.Sum() < count - splitCount);

        // The last part takes the remainder, so the list always sums to count. For example, with
        // count 10 and splitCount 4, the parts 3, 2, 2 reach 7, and then 3 is added.
        list.Add(count - list.Sum());

        foreach (var item in list)
        {
            Console.WriteLine(item);
        }
        Console.WriteLine("集合值：" + list.Sum());
        return list;
    }
}
