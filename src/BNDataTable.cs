/*
 * Looks up records of a ScriptableObject table by a key field named in primaryKeyName, which is
 * read through reflection. GetRecord scans linearly for the first match. GetRecords
 * binary-searches a table sorted ascending by that key, then widens to neighbouring equal keys.
 * Both searches resolve and cache the field on first use, so GetRecords relies on BinarySearch
 * running before its own key reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

[Serializable]
public class BNDataTable<TRecord> : ScriptableObject where TRecord : class
{
    [SerializeField]
    private string primaryKeyName;

    [SerializeField]
    public List<TRecord> records = new List<TRecord>();

    /// <summary>
    /// Resolved lazily from primaryKeyName by the searches; GetField(string) finds only a public
    /// field and yields null when no field has that name.
    /// </summary>
    private FieldInfo primaryKeyInfo;

    /// <summary>
    /// Returns the matching index, or the complement of the insertion point when the value is
    /// absent: for keys 1, 3, 5 and value 4, the range narrows to i = 2 and the result is ~2 = -3.
    /// </summary>
    private int BinarySearch(int index, int length, object value)
    {
        if (records == null)
        {
            throw new ArgumentNullException("array");
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("index", "index is less than the lower bound of array.");
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length", "Value has to be >= 0.");
        }
        if (index > records.Count - length)
        {
            throw new ArgumentException("index and length do not specify a valid range in array.");
        }
        if (primaryKeyInfo == null)
        {
            primaryKeyInfo = typeof(TRecord).GetField(primaryKeyName);
        }
        var i = index;
        var last = index + length - 1;
        int order = 0;
        try
        {
            while (i <= last)
            {
                // Halving the difference keeps the midpoint from overflowing, where i + last
                // could.
                var mid = i + ((last - i) >> 1);
                // A positive order means the record's key is above the sought value, so the upper
                // half is dropped; any exception from reading or comparing the key is rewrapped
                // below.
                order = ((IComparable)primaryKeyInfo.GetValue(records[mid])).CompareTo(value);
                if (order == 0)
                {
                    return mid;
                }
                if (order > 0)
                {
                    last = mid - 1;
                }
                else
                {
                    i = mid + 1;
                }
            }
        }
        catch (Exception exception)
        {
            throw new InvalidOperationException("Comparing threw an exception.", exception);
        }
        return ~i;
    }

    /// <summary>
    /// Linear scan that returns the first index whose key equals value, or -1; unlike BinarySearch
    /// it needs no ordering and does not wrap comparison errors.
    /// </summary>
    private int NormalSearch(int index, int length, object value)
    {
        if (records == null)
        {
            throw new ArgumentNullException("array");
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException("index", "index is less than the lower bound of array.");
        }
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException("length", "Value has to be >= 0.");
        }
        if (index > records.Count - length)
        {
            throw new ArgumentException("index and length do not specify a valid range in array.");
        }
        if (primaryKeyInfo == null)
        {
            primaryKeyInfo = typeof(TRecord).GetField(primaryKeyName);
        }
        int order = 0;
        for (int i = index; i < length; i++)
        {
            order = ((IComparable)primaryKeyInfo.GetValue(records[i])).CompareTo(value);
            if (order == 0)
            {
                return i;
            }
        }
        return -1;
    }

    //常规查询
    public TRecord GetRecord(object value)
    {
        // Null signals no match; when several records share a key, only the one with the lowest
        // index is returned.
        int pos = NormalSearch(0, records.Count, value);
        if (pos < 0)
        {
            return null;
        }
        else
        {
            return records[pos];
        }
    }

    //二分法查找。通常用查找主键<mark>==========最高效的方式========</mark>。
    public List<TRecord> GetRecords(object value)
    {
        int pos = BinarySearch(0, records.Count, value);
        //注意these方法必需保证table已按照primaryKeyName做升序序列。否则这个无效
        if (pos < 0)
        {
            return null;
        }
        else
        {
            var returnRecords = new List<TRecord>();
            // Binary search may land on any of several equal keys, so the scan walks outward in
            // both directions; matches before pos are added nearest first, so they appear in
            // reverse table order.
            int nextPos = pos - 1;
            while ((nextPos) >= 0 && ((IComparable)primaryKeyInfo.GetValue(records[nextPos])).CompareTo(value) == 0)
            {
                returnRecords.Add(records[nextPos]);
                nextPos--;
            }
            returnRecords.Add(records[pos]);
            nextPos = pos + 1;
            while ((nextPos) < records.Count && ((IComparable)primaryKeyInfo.GetValue(records[nextPos])).CompareTo(value) == 0)
            {
                returnRecords.Add(records[nextPos]);
                nextPos++;
            }
            return returnRecords;
        }
    }
}
