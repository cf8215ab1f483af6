/*
 * Holds a growable byte list with one cursor shared by reads and writes. Integers are big-endian.
 * Strings are a 16-bit count of UTF-16 code units followed by big-endian UTF-16 bytes. Reads
 * advance the cursor and throw past the end. Writes insert at the cursor and shift later bytes
 * rather than overwrite them, so SetOffset decides where new data lands.
 */
using System;
using System.Text;
using System.Collections.Generic;

//数据包
public class Message
{
    //数据包字节流
    List<byte> btyes;
    int offset;

    public long thisFrameTime;

    public Message(byte[] btyes)
    {
        // The array is copied into a new list, so later writes do not alter the caller's array.
        this.btyes = new List<byte>(btyes); 
    }

    public byte ReadByte()
    {
        return this.btyes[this.offset++];
    }

    public byte[] ReadBytes(int n)
    {
        byte[] r = this.btyes.GetRange(this.offset, n).ToArray();
        this.offset += n;
        return r;
    }

    public Int16 ReadInt16()
    {
        // Under default unchecked arithmetic the cast reinterprets the bits: bytes FF FE give -2,
        // where ReadUInt16 on the same bytes gives 65534.
        return (Int16)(this.btyes[this.offset++] << 8 | this.btyes[this.offset++]);
    }

    public UInt16 ReadUInt16()
    {
        return (UInt16)(this.btyes[this.offset++] << 8 | this.btyes[this.offset++]);
    }

    public int ReadInt24()
    {
        int n = this.btyes[this.offset++] << 16 | this.btyes[this.offset++] << 8 | this.btyes[this.offset++];
        // Sign-extends from bit 23: bytes FF FF FE give 0xFFFFFE, which becomes -2.
        if ((n & 0x800000) == 0) return n;
        return (int)(n | 0xff000000);
    }
     public UInt32 ReadUInt24()
     {
         return (UInt32)(this.btyes[this.offset++] << 16 | this.btyes[this.offset++] << 8 | this.btyes[this.offset++]);
     }

    public UInt32 ReadUInt32()
    {
        return (UInt32)(this.btyes[this.offset++] << 24 | this.btyes[this.offset++] << 16 | this.btyes[this.offset++] << 8 | this.btyes[this.offset++]);
    }

    public UInt64 ReadUInt48()
    {
        // C# evaluates operands left to right, so the high 16 bits are read before the low 32.
        // Bytes 00 01 00 00 00 02 give 4294967298.
        return (UInt64)this.ReadUInt16() * 0x100000000  + this.ReadUInt32();
    }

    public void WriteByte(byte number)
    {
        // Writing at offset 0 of a 3-byte message makes it 4 bytes long and moves the old bytes
        // right.
        this.btyes.Insert(this.offset++, (byte)(number & 0xff));
    }

    public void WriteBytes(byte[] appendBytes)
    {
        this.btyes.InsertRange(this.offset, appendBytes);
        this.offset += appendBytes.Length;
    }

    public void WriteUInt16(UInt16 number)
    {
        this.btyes.Insert(this.offset++, (byte)(number >> 8 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number & 0xff));
    }

    public void WriteUInt24(UInt32 number)
    {
        this.btyes.Insert(this.offset++, (byte)(number >> 16 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number >> 8 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number & 0xff));
    }

    public void WriteUInt32(UInt32 number)
    {
        this.btyes.Insert(this.offset++, (byte)(number >>  24 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number >>  16 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number >>  8 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number & 0xff));
    }

    public void WriteUInt48(UInt64 number)
    {
        this.btyes.Insert(this.offset++, (byte)(number >> 40 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number >> 32 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number >> 24 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number >> 16 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number >> 8 & 0xff));
        this.btyes.Insert(this.offset++, (byte)(number & 0xff));
    }

    public string ReadString()
    {
        // The prefix counts code units, not bytes. "ab" is stored as 00 02 followed by four bytes,
        // so length here is 4.
        int length = this.ReadUInt16() * 2;
        byte[] bytes = this.btyes.GetRange(this.offset, length).ToArray();

        this.offset += length;
        return Encoding.BigEndianUnicode.GetString(bytes);
    }

    public void WriteString(string str)
    {
        byte[] bytes = Encoding.BigEndianUnicode.GetBytes(str);
        this.WriteUInt16((UInt16)(bytes.Length / 2));
        this.WriteBytes(bytes);
    }

    public void SetOffset(int i)
    {
        this.offset = i;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    //是否还有未读取的内容
    public bool HasContent()
    {
        // True while the cursor is before the end. After writing at the end it turns false.
        return this.btyes.Count > this.offset ? true : false;
    }

    public byte[] GetContent()
    {
        return this.btyes.ToArray();
    }

    public int GetLength()
    {
        return this.btyes.Count;
    }
}
