/*
 * Implements a length-prefixed binary request/answer exchange on top of byte I/O supplied by a
 * subclass. Integers go out big-endian, words as 2 bytes and dwords as 4, and strings as UTF-16LE
 * bytes behind a dword byte count. Request opens the channel, sends a four-word preamble and one
 * string argument, reads one answer, and closes. The fields buf and answer are reused by every
 * read and write of an instance, so calls on one instance must not overlap.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace Zaltato.braratroIntegration
{
    public abstract class Transport
    {
        /// <summary>
        /// Holds each answer body; sizes of 65533 bytes or more are rejected before reading.
        /// </summary>
        private readonly byte[] answer = new byte[maxAnswerSize];
        private readonly byte[] buf = new byte[4];
        /// <summary>
        /// First word of every preamble, sent as bytes 0x02 0x02.
        /// </summary>
        private const int SENDER = 514;
        private const int maxAnswerSize = 65535;

        internal abstract bool SetParam(String paramName, String paramValue);
        internal abstract String GetParam(String paramName);

        internal abstract bool Open();
        internal abstract void Close();
        internal abstract bool ReadBytes(byte[] buffer, int bytesCount);
        internal abstract bool WriteBytes(byte[] buffer, int bytesCount);

        /// <summary>
        /// Big-endian word from the first two bytes: 0x02, 0x02 gives 514.
        /// </summary>
        private int AsWord(byte[] b)
        {
            return (b[0] << 8) | b[1];
        }

        /// <summary>
        /// Big-endian dword from the first four bytes: 00 00 01 00 gives 256.
        /// </summary>
        private int AsInt(byte[] b)
        {
            return (((((b[0] << 8) | b[1]) << 8) | b[2]) << 8) | b[3];
        }

        /// <summary>
        /// Writes into the shared buf and returns that same array, so the caller must send it
        /// before the next conversion overwrites it; 256 becomes 00 00 01 00.
        /// </summary>
        private byte[] AsInt(int value)
        {
            buf[3] = (byte)(value & 0xFF);
            buf[2] = (byte)((value >> 8) & 0xFF);
            buf[1] = (byte)((value >> 16) & 0xFF);
            buf[0] = (byte)((value >> 24) & 0xFF);
            return buf;
        }

        /// <summary>
        /// Only the first two bytes are meaningful; the other two are zeroed, and WriteWord sends
        /// just 2.
        /// </summary>
        private byte[] AsWord(int value)
        {
            buf[0] = (byte)((value >> 8) & 0xFF);
            buf[1] = (byte)(value & 0xFF);
            buf[2] = 0x00;
            buf[3] = 0x00;
            return buf;
        }

        /// <summary>
        /// One round trip: connect, a preamble of four words, one size-prefixed string, then the
        /// answer. Returns -10 if the connection fails, -4 if the preamble fails, -1 if the
        /// argument fails, -2 if a socket read of the answer throws, otherwise the ReadAnswer code.
        /// The connection is always closed, even when ReadAnswer throws.
        /// </summary>
        internal int Request(int version, int methodId, String inParams, out String outParams)
        {
            outParams = null;
            if (!Open()) return (int)ERRORS.eConnectionError;
            try
            {

                if (!SendPreambule(methodId, 1, version))
                    return (int)ERRORS.ePreambuleWrite;
                if (!SendArgument(inParams))
                    return (int)ERRORS.eDataWrite;

                // An exception thrown by ReadAnswer for a terminal-side error is not caught here;
                // finally still closes the channel and the exception reaches the EvoKKM caller.
                return ReadAnswer(TYPES.STRING, out outParams);
            }
            catch (SocketException)
            {
                // Catches SocketException raised by the direct ReadBytes calls inside ReadAnswer,
                // such as a receive timeout.
                return (int)ERRORS.eDataRead;
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// A null argument makes Encoding.GetBytes throw; it is swallowed and reported as false.
        /// </summary>
        internal bool SendArgument(String argumentValue)
        {
            try
            {
                return WriteString(argumentValue);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// For method 5 at version 14 this sends 02 02 00 0E 00 05 00 01: sender, version, command
        /// and argument count as words.
        /// </summary>
        internal bool SendPreambule(int command, int argumentsCount, int version)
        {
            if (!WriteWord(SENDER)) return false;
            if (!WriteWord(version)) return false;
            if (!WriteWord(command)) return false;
            if (!WriteWord(argumentsCount)) return false;
            return true;
        }

        private int ReadAnswer(TYPES outType, out String outParams)
        {
            int argCount = 0;
            int size = 0;
            int errorCode = 0;
            outParams = null;

            // The first word picks the reply kind: 0 is an error reply, anything else a normal
            // answer.
            int message;
            if (!ReadWord(out message)) return (int)ERRORS.eDataRead;
            if (message == 0)
            {
                // Error reply layout: dword 4, dword error code, then a dword byte count and
                // UTF-16 text.
                if (!ReadDWord(out size)) return (int)ERRORS.eDataRead;
                if (size != 4) return (int)ERRORS.eInvalidReturnValue;
                if (!ReadDWord(out errorCode)) return (int)ERRORS.eDataRead;
                if (!ReadDWord(out size)) return (int)ERRORS.eDataRead;
                if (size >= maxAnswerSize - 2) return (int)ERRORS.eDataSizeMoreBufferSize;
                if (!ReadBytes(answer, size)) return (int)ERRORS.eDataRead;

                // Thrown instead of returning a code, so the terminal's own code and text reach
                // the user, e.g. "7: text".
                throw new Exception(errorCode + ": " + Encoding.Unicode.GetString(answer, 0, size));
            }

            // Normal reply layout: word with the output count, which must be 1, then a dword byte
            // count and the bytes.
            if (!ReadWord(out argCount)) return (int)ERRORS.eDataRead;
            if (argCount != 1) return (int)ERRORS.eInvalidOutputParamsCount;
            if (!ReadDWord(out size)) return (int)ERRORS.eDataRead;
            if (size >= maxAnswerSize - 2) return (int)ERRORS.eDataSizeMoreBufferSize;
            if (!ReadBytes(answer, size)) return (int)ERRORS.eDataRead;
            if (outType == TYPES.STRING)
                outParams = Encoding.Unicode.GetString(answer, 0, size);
            else if (outType == TYPES.INT)
            {
                // Request always passes STRING, so this branch decodes the first four answer bytes
                // as a big-endian int only for other callers.
                if (size != 4) return (int)ERRORS.eInvalidReturnValue;
                outParams = AsInt(answer).ToString();
            }
            else return (int)ERRORS.eInvalidReturnType;

            return 0;
        }

        /// <summary>
        /// Any exception during the read, including a socket timeout, becomes false with value set
        /// to 0.
        /// </summary>
        internal bool ReadDWord(out int value)
        {
            try {
                if (ReadBytes(buf, 4))
                {
                    value = AsInt(buf);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            value = 0;
            return false;
        }

        internal bool ReadWord(out int value)
        {
            try {
                if (ReadBytes(this.buf, 2))
                {
                    value = AsWord(buf);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            value = 0;
            return false;
        }

        /// <summary>
        /// Encoding.Unicode is UTF-16LE, so "AB" goes out as the count 00 00 00 04 followed by 41
        /// 00 42 00.
        /// </summary>
        internal bool WriteString(String value)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(value);
            return WriteDWord(bytes.Length) && WriteBytes(bytes, bytes.Length);
        }

        internal bool WriteDWord(int value)
        {
            try
            {
                return WriteBytes(AsInt(value), 4);
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal bool WriteWord(int value)
        {
            try
            {
                return WriteBytes(AsWord(value), 2);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool WriteType(TYPES type)
        {
            return WriteByte((int)type);
        }

        /// <summary>
        /// Sends only the low 8 bits of value, so 0x1FF goes out as 0xFF.
        /// </summary>
        internal bool WriteByte(int value)
        {
            try
            {
                buf[0] = (byte)(value & 0xFF);
                return WriteBytes(buf, 1);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
