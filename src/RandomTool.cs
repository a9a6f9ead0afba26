using System.Collections.Generic;
using System.Linq;

public class RandomTool : SingleBase<RandomTool>
{
    private readonly System.Random _random = new System.Random();

    /// <summary>
    /// count different items, each equally likely; fewer when the list is shorter.
    /// </summary>
    public List<T> GetListRandoms<T>(List<T> list, int count)
    {
        return list.OrderBy(item => _random.Next()).Take(count).ToList();
    }

    /// <summary>
    /// count different items drawn one after another by their Wight; fewer when the list is
    /// shorter.
    /// </summary>
    public List<T> GetWightRandomListTwo<T>(List<T> list, int count) where T : IRandomWight
    {
        var rest   = new List<T>(list);
        var result = new List<T>();
        while (result.Count < count && rest.Count > 0)
        {
            var index = GetWightIndex(rest.Select(item => item.Wight).ToList());
            result.Add(rest[index]);
            rest.RemoveAt(index);
        }
        return result;
    }

    /// <summary>
    /// Index drawn by weight: weights 1 and 3 give index 1 three times as often as index 0.
    /// </summary>
    public int GetWightIndex(List<int> wights)
    {
        var value = _random.Next(wights.Sum());
        var index = 0;
        while (value >= wights[index])
        {
            value -= wights[index];
            index++;
        }
        return index;
    }
}
