/*
 * Maps each attribute id to its AttributeItem.
 */
using System.Collections.Generic;

public class AttributeList
{
    public Dictionary<int, AttributeItem> Attributes;
}
