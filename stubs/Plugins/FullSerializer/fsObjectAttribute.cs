// Stand-in of the FullSerializer library: [fsObject("version")], the version mark of a saved class
// (the stand-in keeps no older versions to migrate from, so it only carries the string).
using System;

namespace FullSerializer
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class fsObjectAttribute : Attribute
    {
        public string VersionString;

        public fsObjectAttribute(string versionString)
        {
            VersionString = versionString;
        }
    }
}
