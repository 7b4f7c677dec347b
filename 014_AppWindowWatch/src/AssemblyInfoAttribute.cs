/*
 * Attribute that takes one string argument and keeps nothing from it.
 */
using System;

namespace App.WindowWatch
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
