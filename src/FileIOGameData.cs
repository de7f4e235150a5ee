/*
 * Saves and loads one object of type T as a binary-formatted file under
 * Application.persistentDataPath, joining that folder and the given file name with a slash. Read
 * leaves t untouched when the file is missing. Write deletes any existing file before creating it
 * anew. Both methods share one static StringBuilder to build the path.
 */
using UnityEngine;

using System.IO;

using System.Runtime.Serialization.Formatters.Binary;

public static class FileIOGameData<T> where T : class
{
    static System.Text.StringBuilder _sb = new System.Text.StringBuilder();

    public static void Read(string fileName, ref T t)
    {
        _sb.Length = 0;
        _sb.AppendFormat("{0}/{1}", Application.persistentDataPath, fileName);

        string file = _sb.ToString();
        if (File.Exists(file))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            using (FileStream fileStream = File.Open(file, FileMode.Open))
            {
                t = (T)binaryFormatter.Deserialize(fileStream);
            }
        }
    }

    public static void Write(string fileName, T t)
    {
        _sb.Length = 0;
        _sb.AppendFormat("{0}/{1}", Application.persistentDataPath, fileName);

        string file = _sb.ToString();
        if (File.Exists(file))
        {
            File.Delete(file);
        }

        BinaryFormatter binaryFormatter = new BinaryFormatter();
        FileStream fileStream = File.Create(file);

        binaryFormatter.Serialize(fileStream, t);
        fileStream.Close();
    }
}
