// Stand-in for the NaughtyAttributes inspector plug-in: the attributes the scripts put on fields; they only mark them.
using System;

namespace NaughtyAttributes
{
    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string name)
        {
        }
    }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition)
        {
        }
    }

    public class RequiredAttribute : Attribute
    {
    }
}
