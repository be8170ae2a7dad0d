/*
 * Sorts a list of PropertyUI in place by the price, status or suburb text in each associated
 * property's propertyInfo. The sort is ascending, and REVERSE reverses the list afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PropertySorter
{

    public enum SortType
    {
        PRICE,
        STATUS,
        SUBURB,
    }

    public enum SortDirection
    {
        FORWARD,
        REVERSE,
    }

    public PropertySorter()
    {

    }

    public void SortProperties(List<PropertyUI> propertyUIList, SortType sortType, SortDirection direction)
    {
        switch (sortType)
        {
            case SortType.PRICE:
                // List.Sort is not stable, so entries with equal keys can change order, and
                // Reverse flips them as well.
                propertyUIList.Sort(PriceComparer);
                break;
            case SortType.STATUS:
                propertyUIList.Sort(StatusComparer);
                break;
            case SortType.SUBURB:
                propertyUIList.Sort(SuburbComparer);
                break;
        }

        if (direction == SortDirection.REVERSE)
        {
            propertyUIList.Reverse();
        }
    }

    /// <summary>
    /// Prices are parsed with int.Parse, so a value that is not integer text throws FormatException
    /// and one beyond int range throws OverflowException. The comparer returns -1, 0 or 1.
    /// </summary>
    private static int PriceComparer(PropertyUI x, PropertyUI y)
    {
        if (int.Parse(x.associatedProperty.propertyInfo.Find("price")) < int.Parse(y.associatedProperty.propertyInfo.Find("price")))
        {
            return -1;
        }
        else if (int.Parse(x.associatedProperty.propertyInfo.Find("price")) == int.Parse(y.associatedProperty.propertyInfo.Find("price")))
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Suburb and status use string.CompareTo, a culture-sensitive comparison. If x's value is
    /// null, the call throws NullReferenceException.
    /// </summary>
    private static int SuburbComparer(PropertyUI x, PropertyUI y)
    {
        return x.associatedProperty.propertyInfo.Find("suburb").CompareTo(y.associatedProperty.propertyInfo.Find("suburb"));
    }

    private static int StatusComparer(PropertyUI x, PropertyUI y)
    {
        return x.associatedProperty.propertyInfo.Find("status").CompareTo(y.associatedProperty.propertyInfo.Find("status"));
    }

    
}
