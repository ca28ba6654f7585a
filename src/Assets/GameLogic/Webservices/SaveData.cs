/*
 * Holds three example player fields and converts them to and from bytes with BinaryFormatter.
 * FromBytes copies the input into a stream, rewinds it, deserializes and casts the result.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class SaveData
{
	public string playerName;      //示例:人物姓名
	public float playerHealth;     //示例:人物健康值
	public int playerScore;        //示例:人物得分
    //存档方法
    public static Byte[] ToBytes(SaveData data)
    {
        BinaryFormatter iFormatter = new BinaryFormatter();
        using (MemoryStream iStream = new MemoryStream())
        {
            iFormatter.Serialize(iStream, data);
            return iStream.ToArray();
        }
    }

    //读档方法
    public static SaveData FromBytes(Byte[] data)
    {
        using (MemoryStream iStream = new MemoryStream())
        {
            BinaryFormatter iFormatter = new BinaryFormatter();
            iStream.Write(data, 0, data.Length);
            // Without the rewind Deserialize would start at the end; a stream holding another type
            // fails the cast.
            iStream.Seek(0, SeekOrigin.Begin);
            return (SaveData)iFormatter.Deserialize(iStream);
        }
    }
}
