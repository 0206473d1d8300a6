// Stand-in for NModbus's Modbus.Device, which no registry here serves: a Modbus RTU master over a
// SerialPort with function codes 03, 06 and 16, with the members ModbusHelper calls. It throws on a
// timeout, a bad CRC or an exception response, after Retries more tries.
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace Modbus.Device
{
    public class ModbusTransport
    {
        public int ReadTimeout { get; set; } = 1000;

        public int WriteTimeout { get; set; } = 1000;

        public int Retries { get; set; } = 3;

        public int WaitToRetryMilliseconds { get; set; } = 250;
    }

    public class ModbusSerialMaster
    {
        private readonly SerialPort port;

        private ModbusSerialMaster(SerialPort serialPort)
        {
            port = serialPort;
        }

        public ModbusTransport Transport { get; } = new ModbusTransport();

        public static ModbusSerialMaster CreateRtu(SerialPort serialPort)
        {
            return new ModbusSerialMaster(serialPort);
        }

        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] response = Execute(slaveAddress, 3, new[] { Hi(startAddress), Lo(startAddress), Hi(numberOfPoints), Lo(numberOfPoints) }, 5 + 2 * numberOfPoints);
            if (response[2] != 2 * numberOfPoints)
            {
                throw new IOException("Wrong byte count in the response.");
            }
            ushort[] registers = new ushort[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
            {
                registers[i] = (ushort)((response[3 + 2 * i] << 8) | response[4 + 2 * i]);
            }
            return registers;
        }

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            Execute(slaveAddress, 6, new[] { Hi(registerAddress), Lo(registerAddress), Hi(value), Lo(value) }, 8);
        }

        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            byte[] request = new byte[5 + 2 * data.Length];
            request[0] = Hi(startAddress);
            request[1] = Lo(startAddress);
            request[2] = Hi((ushort)data.Length);
            request[3] = Lo((ushort)data.Length);
            request[4] = (byte)(2 * data.Length);
            for (int i = 0; i < data.Length; i++)
            {
                request[5 + 2 * i] = Hi(data[i]);
                request[6 + 2 * i] = Lo(data[i]);
            }
            Execute(slaveAddress, 16, request, 8);
        }

        /// <summary>
        /// Sends one request and returns the whole response frame, trying Retries more times.
        /// </summary>
        private byte[] Execute(byte slaveAddress, byte functionCode, byte[] data, int responseLength)
        {
            byte[] frame = new byte[data.Length + 4];
            frame[0] = slaveAddress;
            frame[1] = functionCode;
            Array.Copy(data, 0, frame, 2, data.Length);
            AppendCrc(frame);
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    port.ReadTimeout = Transport.ReadTimeout;
                    port.WriteTimeout = Transport.WriteTimeout;
                    port.DiscardInBuffer();
                    port.Write(frame, 0, frame.Length);
                    return ReadResponse(slaveAddress, functionCode, responseLength);
                }
                catch (Exception) when (attempt < Transport.Retries)
                {
                    Thread.Sleep(Transport.WaitToRetryMilliseconds);
                }
            }
        }

        private byte[] ReadResponse(byte slaveAddress, byte functionCode, int responseLength)
        {
            byte[] head = ReadExactly(2);
            if (head[0] != slaveAddress)
            {
                throw new IOException("Response from another slave.");
            }
            bool exception = head[1] == (functionCode | 0x80);
            if (!exception && head[1] != functionCode)
            {
                throw new IOException("Response to another function.");
            }
            byte[] rest = ReadExactly(exception ? 3 : responseLength - 2);
            byte[] response = new byte[2 + rest.Length];
            head.CopyTo(response, 0);
            rest.CopyTo(response, 2);
            ushort crc = Crc(response, response.Length - 2);
            if (response[response.Length - 2] != Lo(crc) || response[response.Length - 1] != Hi(crc))
            {
                throw new IOException("Bad CRC in the response.");
            }
            if (exception)
            {
                // An exception response throws IOException here, and Execute retries it like any
                // other failure; NModbus throws SlaveException instead.
                throw new IOException("Slave exception code " + response[2] + ".");
            }
            return response;
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                // SerialPort.Read throws TimeoutException after ReadTimeout.
                read += port.Read(buffer, read, count - read);
            }
            return buffer;
        }

        /// <summary>
        /// Writes the CRC-16 of all but the last two bytes into them, low byte first.
        /// </summary>
        private static void AppendCrc(byte[] frame)
        {
            ushort crc = Crc(frame, frame.Length - 2);
            frame[frame.Length - 2] = Lo(crc);
            frame[frame.Length - 1] = Hi(crc);
        }

        private static ushort Crc(byte[] bytes, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= bytes[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }

        private static byte Hi(ushort value) => (byte)(value >> 8);

        private static byte Lo(ushort value) => (byte)value;
    }
}
