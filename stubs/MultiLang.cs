// Stand-in for the ERP client's multi-language service: GetString answers the text of a key from the
// plug-in's message texts, the key=text lines of messages.txt beside the program.
using System;
using System.IO;

namespace Interop.MultiLangPkg
{
    public interface _IResourceHelper
    {
        string GetString(ref string key);
    }

    public class ResourceServiceFactoryClass : _IResourceHelper
    {
        public _IResourceHelper GetResourceService()
        {
            return this;
        }

        public string GetString(ref string key)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "messages.txt")))
            {
                if (line.StartsWith(key + "="))
                {
                    return line.Substring(key.Length + 1);
                }
            }
            return key;
        }
    }
}
