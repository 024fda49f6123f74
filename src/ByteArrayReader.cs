/// <summary>
/// Reads little-endian integers from a byte array at a moving position. Each read advances the
/// position by its size: 1, 2 or 4 bytes. Read_Flip, Read_Angle, Read_OfsX, Read_OfsY and Read_Tag
/// first test a bit in a flags value. They read the next field only when that bit is set, and
/// otherwise return 0 without moving. A caller must therefore call them in the same order the
/// fields were written. Example: flags 5 set the angle and x offset bits, so Read_Angle and
/// Read_OfsX each consume two bytes, while Read_Flip and Read_OfsY consume nothing.
/// </summary>
public class ByteArrayReader {

    private int _pos;
    private byte[] _data;

    public ByteArrayReader(byte[] b) {
        if (b != null) {
            _data = b;
            _pos = 0;
        } else {
            _data = null;
            _pos = 0;
        }
    }

    public byte ReadByte() {
        byte b = _data[_pos];
        _pos += 1;
        return b;
    }

    public short ReadInt16() {
        int b = _data[_pos] | (_data[_pos + 1] << 8);
        _pos += 2;
        return (short) b;
    }

    public int ReadInt32() {
        int b = _data[_pos] | (_data[_pos + 1] << 8) | (_data[_pos + 2] << 16) | (_data[_pos + 3] << 24);
        _pos += 4;
        return b;
    }

    public int Read_Flip(int f) {
        if (check_Flip(f)) {
            return ReadByte();
        }
        return 0;
    }

    public int Read_Angle(int f) {
        if (check_Angle(f)) {
            return ReadInt16();
        }
        return 0;
    }

    public int Read_OfsX(int f) {
        if (check_OfsX(f)) {
            return ReadInt16();
        }
        return 0;
    }

    public int Read_OfsY(int f) {
        if (check_OfsY(f)) {
            return ReadInt16();
        }
        return 0;
    }

    public int Read_Tag(int f) {
        if (check_Tag(f)) {
            return ReadInt16();
        }
        return 0;
    }

    private static bool check_Enabled(int f) {
        return (f & 1) == 1;
    }

    private static bool check_IsLoop(int f) {
        return (f & 2) == 2;
    }

    private static bool check_Angle(int f) {
        return (f & 1) == 1;
    }

    private static bool check_Flip(int f) {
        return (f & 2) == 2;
    }

    private static bool check_OfsX(int f) {
        return (f & 4) == 4;
    }

    private static bool check_OfsY(int f) {
        return (f & 8) == 8;
    }

    private static bool check_Mode(int f) {
        return (f / 16 & 7 & VarsManager.GameMode) != 0;
    }

    private static bool check_Tag(int f) {
        return (f & 128) == 128;
    }
}
