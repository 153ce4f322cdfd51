/*
 * Declares an attribute whose string constructor argument is ignored and stored nowhere.
 */
using System;

namespace AssemblyMetadata
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str) {

        }
    }
}
