// Stand-in for the Windows Runtime Bluetooth LE API (Windows.Devices.Bluetooth, .Advertisement,
// .GenericAttributeProfile, Windows.Devices.Enumeration, Windows.Storage.Streams, IAsyncOperation
// and its AsTask extension) as LORSATRO's BluetoothLE transport uses it. It plays a host whose
// Bluetooth stack finds no device: FromBluetoothAddressAsync gives null. The buffer classes
// (DataWriter, DataReader) really move bytes.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.Foundation
{
    public interface IAsyncOperation<TResult>
    {
        /// <summary>
        /// The real IAsyncOperation has no Task property; this stub carries the result as a Task,
        /// and AsTask just hands that Task back.
        /// </summary>
        Task<TResult> Task { get; }
    }

    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    internal class AsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        public AsyncOperation(Task<TResult> task) { Task = task; }
        public AsyncOperation(TResult result) { Task = System.Threading.Tasks.Task.FromResult(result); }
        public Task<TResult> Task { get; }
    }
}

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> source)
        {
            return source.Task;
        }
    }
}

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
        uint Length { get; }
    }

    internal class ByteBuffer : IBuffer
    {
        public readonly byte[] Bytes;
        public ByteBuffer(byte[] bytes) { Bytes = bytes; }
        public uint Length { get { return (uint)Bytes.Length; } }
    }

    public class DataWriter
    {
        private readonly List<byte> bytes = new List<byte>();

        public void WriteBytes(byte[] value)
        {
            bytes.AddRange(value);
        }

        /// <summary>
        /// Hands the written bytes over as a buffer and starts a new, empty one.
        /// </summary>
        public IBuffer DetachBuffer()
        {
            IBuffer buffer = new ByteBuffer(bytes.ToArray());
            bytes.Clear();
            return buffer;
        }
    }

    public class DataReader
    {
        private readonly byte[] bytes;
        private int position;

        private DataReader(byte[] bytes) { this.bytes = bytes; }

        public static DataReader FromBuffer(IBuffer buffer)
        {
            ByteBuffer b = buffer as ByteBuffer;
            // Only buffers made by this stub's DataWriter are read; any other IBuffer gives an
            // empty reader, unlike the real API, which reads any buffer.
            return new DataReader(b == null ? new byte[0] : (byte[])b.Bytes.Clone());
        }

        public uint UnconsumedBufferLength { get { return (uint)(bytes.Length - position); } }

        public void ReadBytes(byte[] value)
        {
            if (value.Length > bytes.Length - position) throw new ArgumentOutOfRangeException(nameof(value));
            Array.Copy(bytes, position, value, 0, value.Length);
            position += value.Length;
        }
    }
}

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    using Windows.Storage.Streams;

    public enum GattCommunicationStatus { Success, Unreachable, ProtocolError, AccessDenied }

    [Flags]
    public enum GattCharacteristicProperties : uint
    {
        None = 0, Broadcast = 1, Read = 2, WriteWithoutResponse = 4, Write = 8, Notify = 16, Indicate = 32
    }

    public enum GattClientCharacteristicConfigurationDescriptorValue { None, Notify, Indicate }

    public enum GattWriteOption { WriteWithResponse, WriteWithoutResponse }

    public class GattValueChangedEventArgs
    {
        public IBuffer CharacteristicValue { get; internal set; }
    }

    public class GattCharacteristic
    {
        public Guid Uuid { get; internal set; }
        public GattCharacteristicProperties CharacteristicProperties { get; internal set; }
        /// <summary>
        /// Nothing in this stub raises ValueChanged.
        /// </summary>
        public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

        public IAsyncOperation<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue value)
        {
            // Always reports Unreachable and contacts nothing, where the real call writes the
            // descriptor to the device.
            return new AsyncOperation<GattCommunicationStatus>(GattCommunicationStatus.Unreachable);
        }

        /// <summary>
        /// With no device behind it, a write cannot be delivered.
        /// </summary>
        public IAsyncOperation<GattCommunicationStatus> WriteValueAsync(IBuffer value, GattWriteOption writeOption = GattWriteOption.WriteWithResponse)
        {
            return new AsyncOperation<GattCommunicationStatus>(GattCommunicationStatus.Unreachable);
        }
    }

    public class GattCharacteristicsResult
    {
        public GattCommunicationStatus Status { get; internal set; }
        public IReadOnlyList<GattCharacteristic> Characteristics { get; internal set; }
    }

    public class GattDeviceService
    {
        internal List<GattCharacteristic> characteristics = new List<GattCharacteristic>();
        public Guid Uuid { get; internal set; }

        public IAsyncOperation<GattCharacteristicsResult> GetCharacteristicsAsync()
        {
            // Answers Success with the list it already holds and queries no device, unlike the
            // real call.
            return new AsyncOperation<GattCharacteristicsResult>(new GattCharacteristicsResult { Status = GattCommunicationStatus.Success, Characteristics = characteristics });
        }
    }

    public class GattDeviceServicesResult
    {
        public GattCommunicationStatus Status { get; internal set; }
        public IReadOnlyList<GattDeviceService> Services { get; internal set; }
    }
}

namespace Windows.Devices.Bluetooth
{
    using Windows.Devices.Bluetooth.GenericAttributeProfile;

    public class BluetoothLEDevice
    {
        internal List<GattDeviceService> services = new List<GattDeviceService>();
        public ulong BluetoothAddress { get; internal set; }
        /// <summary>
        /// This host's stack knows no device, so the lookup gives null as the real API does for an
        /// address it cannot find.
        /// </summary>
        public static IAsyncOperation<BluetoothLEDevice> FromBluetoothAddressAsync(ulong bluetoothAddress)
        {
            return new AsyncOperation<BluetoothLEDevice>((BluetoothLEDevice)null);
        }

        public IAsyncOperation<GattDeviceServicesResult> GetGattServicesAsync()
        {
            return new AsyncOperation<GattDeviceServicesResult>(new GattDeviceServicesResult { Status = GattCommunicationStatus.Success, Services = services });
        }
    }
}

namespace Windows.Devices.Bluetooth.Advertisement
{
    public class BluetoothLEAdvertisement
    {
        public string LocalName { get; internal set; }
    }

    public class BluetoothLEAdvertisementReceivedEventArgs
    {
        public ulong BluetoothAddress { get; internal set; }
        public BluetoothLEAdvertisement Advertisement { get; internal set; }
    }

    public class BluetoothLEAdvertisementWatcherStoppedEventArgs
    {
    }

    /// <summary>
    /// A scan on this host hears no advertisement.
    /// </summary>
    public class BluetoothLEAdvertisementWatcher
    {
    }
}

namespace Windows.Devices.Enumeration
{
    public class DeviceInformationUpdate
    {
        public string Id { get; internal set; }
    }

    /// <summary>
    /// Empty here; the real DeviceWatcher has Start, Stop and events such as Added.
    /// </summary>
    public class DeviceWatcher
    {
    }
}
