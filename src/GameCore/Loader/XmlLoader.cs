/*
 * Extension helpers that read attributes from XML elements, either falling back to a default or
 * throwing when an attribute is absent, and that parse separated integer lists.
 */
using System.Xml.Linq;
using System;
using System.Collections.Generic;


namespace GameCore.Loader
{
    public static class XmlLoader
    {
        public static string GetAttribute(this XElement em, string att, string def = null)
        {
            XAttribute attr = em.Attribute(att);
            if (attr != null) return attr.Value;
            
            // A null default means the attribute is required, so a missing one throws rather than
            // returning null.
            if (def != null) return def;
           
            string error = string.Format("em:{0}  att:{1} not found", em, att);
            throw new KeyNotFoundException(error);
        }

        public static bool HasAttribute(this XElement em, string att)
        {
            return em.Attribute(att) != null;
        }

        public static int[] GetIntArray(this XElement em, string att, char separator = ',')
        {
            // The empty default makes a missing attribute yield an empty array instead of
            // throwing.
            string strs = em.GetAttribute(att, string.Empty);
            if (string.IsNullOrEmpty(strs)) return new int[0];

            string[] subStrs = strs.Split(separator);

            List<int> ints = new List<int>();
            for (int i = 0; i < subStrs.Length; ++i)
            {
                if (string.IsNullOrEmpty(subStrs[i])) continue;

                int val;
                // Unparsable items are skipped, so "1,x,,3" gives {1, 3}.
                if (!int.TryParse(subStrs[i], out val)) continue;

                ints.Add(val);
            }

            return ints.ToArray();
        }
    }

    

    public interface ICfgEntry
    {
        bool Load(XElement element);
    }

}
