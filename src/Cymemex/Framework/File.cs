/*
 * Wraps byte and text storage under Application.persistentDataPath, plus one write to
 * Application.temporaryCachePath, with every file name joined after a "/". Save and SaveText
 * overwrite a whole file, Load and LoadText read it back, and FileCheck and Delete test for a file
 * or remove it. The read methods catch every exception and report failure through their return
 * value, while the write and delete methods let exceptions reach the caller. Inside this namespace
 * the name File means this class, so the IO calls are written as System.IO.File.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Cymemex.Framework
{
    public class File
    {
        public File()
        { 
        }

        public bool FileCheck(string fileName)
        {
            string path = Application.persistentDataPath;
            FileInfo file = new FileInfo(path + "/" + fileName);
            return file.Exists;
        }

        public void Save(string fileName, byte[] data)
        {
            string path = Application.persistentDataPath;
            string filename = path + "/" + fileName;
            // Create mode truncates an existing file.
            using (FileStream file = System.IO.File.Open(filename, FileMode.Create))
            {
                file.Write (data, 0, data.Length);
            }
        }

        public void SaveText(string fileName, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            this.Save(fileName, data);
        }

        public byte[] Load(string fileName)
        {
            string path = Application.persistentDataPath;
            string file = path + "/" + fileName;
            try
            {
                using (FileStream fs = System.IO.File.OpenRead(file))
                {
                    byte[] data = new byte[fs.Length];
                    // A single Read call fills a buffer sized from the stream length.
                    fs.Read(data, 0, data.Length);

                    return data;
                }
            }
            catch (Exception)
            {
                // Any failure, including a missing file, yields null, so callers must test for
                // null before using the result.
                return null;
            }
        }

        public string LoadText(string fileName)
        {
            string path = Application.persistentDataPath;
            string file = path + "/" + fileName;
            try
            {
                using (StreamReader sr = System.IO.File.OpenText(file))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                // Failure returns an empty string, which looks the same to the caller as reading
                // an empty file.
                return string.Empty;
            }
        }

        public void Delete(string fileName)
        {
            string path = Application.persistentDataPath;
            string file = path + "/" + fileName;
            System.IO.File.Delete(file);
        }

        public string SaveTemporary(string fileName, byte[] data)
        {
            string path = Application.temporaryCachePath;
            string filename = path + "/" + fileName;
            using (FileStream file = System.IO.File.Open(filename, FileMode.Create))
            {
                file.Write(data, 0, data.Length);
            }

            // Returns the full joined path, not just the name that was passed in.
            return filename;
        }
    }
}
