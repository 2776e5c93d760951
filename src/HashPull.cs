/*
 * Keeps pools of GameObjects grouped by key, each wrapped in a Node whose flag marks it as handed
 * out. Add registers objects under a key; GetItem, GetItemNoActive and GetItem2 hand out a free
 * one and mark it taken, and the ReturnInPull methods clear that flag for a matching object. Only
 * GetItem and ReturnInPull also switch the GameObject's own active state. Unknown keys make
 * lookups return null and ReturnInPull return false.
 */
using System.Collections.Generic;
using UnityEngine;

public class HashPull<T>
{
    class Node
    {
        GameObject item;
        /// <summary>
        /// Means "handed out by the pool", not the GameObject's scene state; it starts false so new
        /// items are free.
        /// </summary>
        bool isActive;

        public Node(GameObject i)
        {
            item = i;
            isActive = false;
        }

        public bool Active
        {
            get { return isActive; }
            set { isActive = value; }
        }
        public GameObject Item
        {
            get { return item; }
        }
    }

    /// <summary>
    /// Each key's list keeps insertion order, which decides which free item the first-free searches
    /// return.
    /// </summary>
    Dictionary<T, List<Node>> hash;

    public HashPull()
    {
        hash = new Dictionary<T, List<Node>>();
    }

    public void Add(T key, GameObject item)
    {
        if (!hash.ContainsKey(key))
        {
            hash.Add(key, new List<Node>());
        }

        hash[key].Add(new Node(item));
    }

    /// <summary>
    /// Copies every object for the key into a new list whatever its flag, so editing the result
    /// leaves the pool unchanged.
    /// </summary>
    public List<GameObject> GetItems(T key)
    {
        if (hash.ContainsKey(key))
        {
            List<GameObject> list = new List<GameObject>();

            foreach (Node node in hash[key])
            {
                list.Add(node.Item);
            }

            return list;
        }

        return null;
    }

    /// <summary>
    /// Returns the earliest free node; when all are taken it returns null rather than creating one.
    /// </summary>
    public GameObject GetItem(T key)
    {
        if (hash.ContainsKey(key))
        {
            foreach (Node node in hash[key])
            {
                if (!node.Active)
                {
                    node.Active = true;
                    node.Item.SetActive(true);

                    return node.Item;
                }
            }

        }

        return null;
    }

    public GameObject GetItemNoActive(T key)
    {
        if (hash.ContainsKey(key))
        {
            foreach (Node node in hash[key])
            {
                if (!node.Active)
                {
                    node.Active = true;
                    return node.Item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Gathers indices of free nodes and picks one at random, e.g. free nodes 0 and 2 give [0,2],
    /// and the integer Range(0,2) yields 0 or 1; SetActive is not called.
    /// </summary>
    public GameObject GetItem2(T key)
    {
        List<int> index = new List<int>();
        int i = 0;

        if (hash.ContainsKey(key))
        {
            foreach (Node node in hash[key])
            {
                if (!node.Active)
                {
                    index.Add(i);
                }
                i++;
            }

            if (index.Count == 0)
            {
                return null;
            }

            Node temp = hash[key][index[UnityEngine.Random.Range(0, index.Count)]];

            temp.Active = true;

            return temp.Item;
        }

        return null;
    }


    /// <summary>
    /// Counts keys, not pooled objects.
    /// </summary>
    public int Count
    {
        get { return hash.Count; }
    }

    /// <summary>
    /// Only the first node matching the object is reset.
    /// </summary>
    public bool ReturnInPull(T key, GameObject data)
    {
        if (hash.ContainsKey(key))
        {
            foreach (var temp in hash[key])
            {
                if (temp.Item == data)
                {
                    temp.Item.SetActive(false);
                    temp.Active = false;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Clears the flag on every matching node but leaves the GameObject's active state as it is.
    /// </summary>
    public void ReturnInPull2(T key, GameObject data)
    {
        if (hash.ContainsKey(key))
        {
            foreach (var temp in hash[key])
            {
                if (temp.Item == data)
                {
                    temp.Active = false;
                }
            }
        }
    }
}
