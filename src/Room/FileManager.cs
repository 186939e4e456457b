/*
 * Reads and writes XML and JSON files in a given folder. Each read method lists the folder's files
 * by extension, matches them by file name and deserializes or reads their text. Failures are
 * caught, logged and turned into null, default or empty results instead of exceptions.
 * Serializers, streams and directory listings are held in instance fields that every call
 * overwrites, so one FileManager should not be used by two calls at once. Both write methods
 * create a missing folder and then retry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class FileManager {
    XmlSerializer reader;
    XmlSerializer writer;
    /// <summary>
    /// Kept as a field so each catch block can close a stream left open by the failing call.
    /// </summary>
    StreamReader fileReader;
    StreamWriter fileWriter;
    DirectoryInfo dir;
    FileInfo[] info;
    /// <summary>
    /// Separator joined between folder path and file name in the read methods.
    /// </summary>
    string slash = "/";
    /// <summary>
    /// DTDs are ignored and no external resources are resolved while reading XML.
    /// </summary>
    XmlReaderSettings xmlSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };

    public FileManager() {

    }

    //Saving----------------------------------------------------------
    public List<string> ReadSaveFileNames(string path) {
        dir = new DirectoryInfo(path);
        info = dir.GetFiles("*.json");
        List<string> temp = new List<string>();
        foreach(FileInfo f in info) {
            string tempString = f.Name;
            // Strips the five-character extension, so save1.json gives save1.
            tempString = tempString.Remove(tempString.Length - 5, 5);
            temp.Add(tempString);
        }

        return temp;
    }

    //Read all XMLs in folder and populate list
    public List<T> ReadXMLFoldertoList<T>(string path)
    {
        // Any failure, such as a missing folder or one unreadable file, discards the files already
        // read and returns null.
        try
        {
            List<T> temp = new List<T>();
            dir = new DirectoryInfo(path);
            info = dir.GetFiles("*.xml");
            foreach (FileInfo f in info)
            {
                // Each file is expected to hold one serialized T.
                reader = new XmlSerializer(typeof(T));
                fileReader = new StreamReader(path + slash + f.Name);
                temp.Add((T)reader.Deserialize(XmlReader.Create(fileReader, xmlSettings)));
                fileReader.Close();
            }

            return temp;
        }
        catch
        {
            Debug.LogError("Failed to read .xmls in folder at " + path);
            if (fileReader != null) fileReader.Close();
            return null;
        }
    }

    public List<T> ReadSpecificXMLList<T>(string path, string name) {
        try
        {
            List<T> temp = new List<T>();
            dir = new DirectoryInfo(path);
            info = dir.GetFiles("*.xml");
            foreach (FileInfo f in info)
            {
                // Case-sensitive substring match with no break, so when several files match, the
                // last one in GetFiles order wins. With no match an empty list is returned.
                if (f.Name.Contains(name))
                {
                    // Here the whole file is one serialized List<T>.
                    reader = new XmlSerializer(typeof(List<T>));
                    fileReader = new StreamReader(path + slash + f.Name);
                    temp = (List<T>)reader.Deserialize(XmlReader.Create(fileReader, xmlSettings));
                    fileReader.Close();
                }
            }

            return temp;
        }
        catch
        {
            Debug.LogError("Failed to read " + name + ".xml");
            if (fileReader != null) fileReader.Close();
            return null;
        }
    }

    //Read all XMLs in folder and populate list
    public Dictionary<string, T> ReadXMLFoldertoFileNameKeyDictionary<T>(string path)
    {
        try
        {
            Dictionary<string, T> temp = new Dictionary<string, T>();
            dir = new DirectoryInfo(path);
            info = dir.GetFiles("*.xml");
            foreach (FileInfo f in info)
            {
                reader = new XmlSerializer(typeof(T));
                fileReader = new StreamReader(path + slash + f.Name);
                // Drops the four-character .xml extension, so items.xml is stored under key items.
                string tempString = f.Name.Remove(f.Name.Length - 4);
                temp.Add(tempString, (T)reader.Deserialize(XmlReader.Create(fileReader, xmlSettings)));
                fileReader.Close();
            }

            return temp;
        }
        catch
        {
            Debug.LogError("Failed to read .xmls in folder at " + path);
            if (fileReader != null) fileReader.Close();
            return null;
        }
    }

    public T ReadXML<T>(string path, string name) {
        try
        {
            dir = new DirectoryInfo(path);
            info = dir.GetFiles("*.xml");
            // Returned when no file name matches, which is null for reference types.
            T temp=default(T);
            foreach (FileInfo f in info)
            {
                // The first case-sensitive substring match is used, so a name of enemy also
                // matches enemyBoss.xml.
                if (f.Name.Contains(name))
                {
                    reader = new XmlSerializer(typeof(T));
                    fileReader = new StreamReader(path + slash + f.Name);
                    temp = (T)reader.Deserialize(XmlReader.Create(fileReader, xmlSettings));
                    fileReader.Close();
                    break;
                }
            }

            return temp;
        }
        catch
        {
            Debug.LogError("Failed to read " + name);
            if (fileReader != null) fileReader.Close();
            return default(T);
        }
    }

    public void WriteXML<T>(string path, string name, T temp) {
        try
        {
            writer = new XmlSerializer(typeof(T));
            fileWriter = new StreamWriter((path + slash + name + ".xml"));

            writer.Serialize(fileWriter, temp);
            fileWriter.Close();
        }
        catch (IOException e)
        {
            Debug.LogError("Writing error! " + path + name + " failed to write!");
            // A missing folder is created and the write retried by calling this method again.
            // Other IO errors are only logged, and non-IO exceptions are not caught here.
            if(e is DirectoryNotFoundException)
            { Debug.LogError("Path not found, creating directories"); Directory.CreateDirectory(path); WriteXML(path, name, temp); }
        }
    }

    //JSON stuffs
    public List<string> ReadJSONFoldertoList(string path)
    {
        // Created before the try, so a failure still returns the files read so far, unlike the XML
        // readers, which return null.
        List<string> temp = new List<string>();
        try
        {
            dir = new DirectoryInfo(path);
            info = dir.GetFiles("*.json");
            string oneJSON = string.Empty;
            foreach (FileInfo f in info)
            {
                fileReader = new StreamReader(path + slash + f.Name);
                oneJSON = fileReader.ReadToEnd();
                temp.Add(oneJSON);
                fileReader.Close();
            }
            return temp;
        }
        catch
        {
            Debug.LogError("Failed to read .jsons in folder at " + path);
            if (fileReader != null) fileReader.Close();
            return temp;
        }
    }

    public string ReadJSON(string path, string name)
    {
        try
        {
            dir = new DirectoryInfo(path);
            info = dir.GetFiles("*.json");
            string temp=string.Empty;
            foreach (FileInfo f in info)
            {
                // Case-insensitive, unlike ReadXML, so Save matches save1.json.
                if (f.Name.ToLower().Contains(name.ToLower()))
                {
                    fileReader = new StreamReader(path + slash + f.Name);
                    temp = fileReader.ReadToEnd();
                    fileReader.Close();
                    break;
                }
            }

            return temp;
        }
        catch
        {
            Debug.LogError("Failed to read " + name);
            if (fileReader != null) fileReader.Close();
            // The same empty string as for no match, so callers cannot tell the two cases apart.
            return string.Empty;
        }
    }

    public void WriteJSON(string path, string name, string js)
    {
        try
        {
            // CreateText overwrites an existing file of the same name.
            fileWriter = File.CreateText((path + "/" +  name + ".json"));
            fileWriter.Write(js);
            fileWriter.Close();
        }
        catch (IOException e)
        {
            Debug.LogError("Writing error! " + path + name + " failed to write!");
            if (e is DirectoryNotFoundException)
            { Debug.LogError("Path not found, creating directories"); Directory.CreateDirectory(path); WriteJSON(path, name, js); }
        }
    }

    public void DeleteFile(string path, string name) {
        try
        {
            // Only the .json file is targeted. File.Delete does not throw when the file is absent,
            // so an error is logged only for failures such as a missing folder or denied access.
            File.Delete((path + "/" + name + ".json"));
        }
        catch
        {
            Debug.LogError("Failed to delete " + name);
        }
    }
}
