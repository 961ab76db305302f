/*
 * Makes a full independent copy of an object graph by serializing it to memory with
 * BinaryFormatter and reading it back.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace briteren.framework.util
{
    public static class DeepCopyHelper
    {
        /// <summary>
        /// 本当の意味でのディープコピー
        /// </summary>
        public static T DeepCopy<T>(T target)
        {
            T result;
            BinaryFormatter b = new BinaryFormatter();
            MemoryStream mem = new MemoryStream();
            
            try
            {
                // Every type reachable from target must be marked serializable, or Serialize
                // throws and no copy is returned.
                b.Serialize(mem, target);
                // The position must return to zero, or Deserialize would start reading at the end
                // of the written data.
                mem.Position = 0;
                result = (T)b.Deserialize(mem);
            }
            finally
            {
                mem.Close();
            }
            
            return result;
        }
    }
}
