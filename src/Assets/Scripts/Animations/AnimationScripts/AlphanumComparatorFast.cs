using System.Collections.Generic;

public class AlphanumComparatorFast : IComparer<string>
{
    // 自然排序：数字按大小比较，"2" 在 "10" 之前
    public int Compare(string x, string y)
    {
        int i = 0, j = 0;
        while (i < x.Length && j < y.Length)
        {
            if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
            {
                int startX = i, startY = j;
                while (i < x.Length && char.IsDigit(x[i])) i++;
                while (j < y.Length && char.IsDigit(y[j])) j++;
                string numberX = x.Substring(startX, i - startX).TrimStart('0');
                string numberY = y.Substring(startY, j - startY).TrimStart('0');
                int result = numberX.Length != numberY.Length ? numberX.Length.CompareTo(numberY.Length) : string.CompareOrdinal(numberX, numberY);
                if (result != 0) return result;
            }
            else
            {
                if (x[i] != y[j]) return x[i].CompareTo(y[j]);
                i++;
                j++;
            }
        }
        return (x.Length - i).CompareTo(y.Length - j);
    }
}
