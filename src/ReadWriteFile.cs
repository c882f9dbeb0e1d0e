/*
 * Saves any serializable value to a binary file and reads it back. Both methods build the same
 * path: Unity's persistent data folder, then the given name, then the ".sk" extension. Save writes
 * the whole object with BinaryFormatter and only logs an error if that fails. Read returns the
 * stored object, or an empty result when no file exists yet.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

//quan ly viec Save, Read file
public class ReadWriteFile
{
    public const string defaultExtention = ".sk";
    //ghi file
    public static void Save<T>(T data, string fileName)
    {
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // File.Create overwrites any earlier save with the same name.
            FileStream Stream = File.Create(UnityEngine.Application.persistentDataPath + "/" + fileName + defaultExtention);
            bf.Serialize(Stream, data);
            Stream.Close();
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("Luu loi! " + e.Message);
        }
    }

    //doc file
    public static T Read<T>(string fileName)
    {
        if (File.Exists(UnityEngine.Application.persistentDataPath + "/" + fileName + defaultExtention))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream Stream = File.Open(UnityEngine.Application.persistentDataPath + "/" + fileName + defaultExtention, FileMode.Open))
            {
                T data = (T)bf.Deserialize(Stream);
                return data;
            }
        }
        else
        {
            // With no file, a reference type T comes back as null.
            return (T)System.Convert.ChangeType(null, typeof(T));
        }
    }

}
