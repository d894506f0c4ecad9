/*
 * Stores one serialized object per file in the platform's persistent data folder. Save writes any
 * value with BinaryFormatter, and Load reads it back, cast to the requested type.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class DataManager
{
    private readonly string _filePath;

    public DataManager(string fileName)
    {
        // A name such as ghostRecordings becomes persistentDataPath/ghostRecordings.dat.
        _filePath = Application.persistentDataPath + "/" + fileName + ".dat";
    }

    public static void initializeSwitchDataStore()
    {
    }

    public void Save<T>(T data)
    {
        FileStream fileStream = null;
        fileStream = File.Open(_filePath, FileMode.OpenOrCreate);

        BinaryFormatter binFormatter = new BinaryFormatter();
        binFormatter.Serialize(fileStream, data);
        fileStream.Close();
    }

    public T Load<T>()
    {
        FileStream fileStream = null;
        var binFormatter = new BinaryFormatter();
        try
        {
            fileStream = File.Open(_filePath, FileMode.Open);
            var loadedData = (T)binFormatter.Deserialize(fileStream);
            fileStream.Close();
            return loadedData;
        }
        catch
        {      
            if (fileStream != null) fileStream.Close();
            // Any failure returns default, which is null for reference types; this includes a
            // missing file or stored data whose type does not match T.
            return default;
        }
    }
}
