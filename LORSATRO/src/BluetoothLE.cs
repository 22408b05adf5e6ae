/*
 * Sends request frames to a Bluetooth LE device over one GATT characteristic and rebuilds notified
 * replies into whole frames. The constructor blocks on connectToBluetooth, which finds the
 * configured service and a notifying characteristic and subscribes Characteristic_ValueChanged.
 * sendRequest wraps data with Utils.encodeSOH, writes it and starts the timer. Each timer elapse
 * calls the private sendRequest, which resends the stored frame until the repeat count is used up
 * and then raises the timeout event. Notifications are appended to packetBytes under a lock until
 * a full frame is present, which stops the timer and raises Received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth;
using Windows.Storage.Streams;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using System.Timers;
using System.Runtime.InteropServices.WindowsRuntime;

namespace LORSATRO
{
    public class BluetoothLE : DMVCommunicator
    {
        /// <summary>
        /// These three fields are static, so the advertisement watcher, the connected device handle
        /// and the list of addresses seen are shared by every instance.
        /// </summary>
        private static readonly BluetoothLEAdvertisementWatcher deviceWatcher = new BluetoothLEAdvertisementWatcher();
        private static BluetoothLEDevice bluetoothLE = null;
        /// <summary>
        /// Holds the addresses already reported through DeviceAdded. This class only adds to it, so
        /// each advertiser is announced once per process.
        /// </summary>
        private static List<ulong> devicesFound = new List<ulong>();
        private ulong bluetoothAddress;
        private GattCharacteristic selectedCharactersistic = null;
        private GattDeviceService selectedService = null;
        /// <summary>
        /// dataForRetransmission holds the encoded frame of the last sendRequest and dataForDebug
        /// holds its unencoded payload. The timer-driven resend reuses both.
        /// </summary>
        private byte[] dataForRetransmission;
        private byte[] dataForDebug;
        /// <summary>
        /// packetLength is the length read from the buffered frame start, or 0 while it is not yet
        /// known. numRep counts timer-driven resends since the last sendRequest.
        /// </summary>
        private int packetLength = 0;
        private int numRep;

        /// <summary>
        /// The reassembly buffer is filled from notifications and cleared on each send. It is also
        /// the lock object shared by the notification handler and the resend path.
        /// </summary>
        private List<byte> packetBytes = new List<byte>();

        public delegate void OnDeviceAdded(ulong deviceAddress, String deviceName);

        public static event OnDeviceAdded DeviceAdded;

        public delegate void OnDeviceRemoved(String deviceID);

        public static event OnDeviceRemoved DeviceRemoved;

        /// <summary>
        /// The timer interval and repeat count come from the serial settings in Utils. The
        /// connection is awaited synchronously, so construction blocks until service discovery
        /// ends; if it fails, sendRequest tries again later. Enabling and then stopping the timer
        /// leaves it idle with its handler attached, ready for sendRequest to start it.
        /// </summary>
        public BluetoothLE(ulong address)
        {
            timeout = Utils.Serial_timeout;
            repeat = Utils.Serial_resend_num;
            timer = new System.Timers.Timer(timeout);
            bluetoothAddress = address;
            connectToBluetooth(address).Wait();
            timer.Elapsed += timer_Elapsed;
            timer.Enabled = true;
            timer.Stop();
        }

        /// <summary>
        /// Fires after an interval with no complete reply. Stopping first keeps the auto-resetting
        /// timer from firing again while the resend runs; the resend path restarts it.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Stop();
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " Timer Elapsed - retry");
            sendRequest();
        }

        /// <summary>
        /// Returns true once a notifying characteristic of the configured service is subscribed.
        /// ConfigureAwait(false) on each await lets callers block on the task with Wait or Result
        /// without needing their synchronization context back. Address 0 fails at once. A failed
        /// service query, a failed characteristic query on the matching service, or no suitable
        /// characteristic also returns false.
        /// </summary>
        private async Task<Boolean> connectToBluetooth(ulong address)
        {
            if (address <= 0) return false;
            // The device is looked up once and reused by later instances, unless they pass a
            // different address.
            if (bluetoothLE == null || bluetoothLE.BluetoothAddress != address)
                bluetoothLE = await Task.Run(() => BluetoothLEDevice.FromBluetoothAddressAsync(address).AsTask()).ConfigureAwait(false);
            if (bluetoothLE == null) return false;

            GattDeviceServicesResult servicesResult = await bluetoothLE.GetGattServicesAsync().AsTask().ConfigureAwait(false);
            if (servicesResult.Status != GattCommunicationStatus.Success)
                return false;

            foreach (GattDeviceService service in servicesResult.Services)
            {
                // UUIDs are compared as Guid.ToString output, which is the lowercase hyphenated
                // form, so the Utils constants must be written that way to match.
                if (service.Uuid.ToString().Equals(Utils.UUID_SERVICE) == false)
                    continue;

                // The service is kept even when none of its characteristics qualifies.
                this.selectedService = service;
                var characteristicsResult = await service.GetCharacteristicsAsync().AsTask().ConfigureAwait(false);
                if (characteristicsResult.Status != GattCommunicationStatus.Success)
                    return false;

                foreach (GattCharacteristic characteristic in characteristicsResult.Characteristics)
                {
                    if (characteristic.Uuid.ToString().Equals(Utils.UUID_CHARACTERISTIC) == false)
                        continue;

                    if (characteristic.CharacteristicProperties.HasFlag(
                        GattCharacteristicProperties.Notify) == false)
                        continue;

                    // Writing the Client Characteristic Configuration descriptor asks the device
                    // to send notifications. A characteristic whose write fails is skipped, and
                    // the search goes on.
                    var descriptorStatus =
                        await characteristic.WriteClientCharacteristicConfigurationDescriptorAsync(
                            GattClientCharacteristicConfigurationDescriptorValue.Notify).AsTask().ConfigureAwait(false);

                    if (descriptorStatus != GattCommunicationStatus.Success)
                        continue;

                    selectedCharactersistic = characteristic;
                    selectedCharactersistic.ValueChanged += this.Characteristic_ValueChanged;
                    return true;

                }
            }
            return false;
        }

        /// <summary>
        /// Runs on each notification. Chunks are appended until the length read from the frame
        /// start shows the frame is complete. The lock keeps the resend path from clearing the
        /// buffer in the middle of an append.
        /// </summary>
        private void Characteristic_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
        {
            DataReader dataReader = DataReader.FromBuffer(args.CharacteristicValue);
            byte[] receivedBytes = new byte[dataReader.UnconsumedBufferLength];
            dataReader.ReadBytes(receivedBytes);
            if (receivedBytes.Length == 0) return;
            lock (packetBytes)
            {

            //if the list is empty and there is no SOH in the received bytes, do nothing
            if (packetBytes.Count == 0)
            {
                List<byte> tempList = new List<byte>(receivedBytes);
                if (!tempList.Contains(0xD1)) return;

                //Else, copy the contents in a new array containing the SOH and the bytes after it
                List<byte> tempTempList = new List<byte>();
                // Bytes before the first 0xD1 are dropped, so the buffer always begins at a frame
                // start. For example, the chunk 00 7F D1 05 puts D1 05 into the buffer.
                for (int i = (tempList.IndexOf(0xD1)); i < tempList.Count; i++)
                {
                    tempTempList.Add(tempList[i]);
                }
                receivedBytes = tempTempList.ToArray();
            }
            packetBytes.AddRange(receivedBytes);
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " READ BUFFER: " + BitConverter.ToString(receivedBytes));

            //Get the packet length
            if (packetLength == 0)
            {
                packetLength = Utils.extractSOHLength(packetBytes.ToArray());
                // A negative result means the length cannot be read yet. It stays 0 so that the
                // next chunk tries again on the longer buffer.
                if (packetLength < 0)
                {
                    packetLength = 0;
                    return;
                }
            }

            //If the received data is not long enough, do nothing
            if (packetBytes.Count < (packetLength + 9)) return;
            // A frame is complete at packetLength + 9 buffered bytes, so a length of 5 needs 14.
            // Any extra bytes in the buffer go along with the frame. The timer is stopped so that
            // no resend or timeout follows. The state is reset before the handler runs so that the
            // next frame starts clean.
            timer?.Stop();
            packetLength = 0;
            byte[] frame = packetBytes.ToArray();
            packetBytes.Clear();
            SOHpacketReceived(frame);
            }
        }

        /// <summary>
        /// Reads the payload and sender address through Utils and reverts any one-time timeout. It
        /// then passes the payload to DebugSend with direction false, before Received. Both events
        /// run while the notification lock is still held.
        /// </summary>
        private void SOHpacketReceived(byte[] bytes)
        {
            Console.WriteLine("SOHpacketReceived");
            byte[] sohData = Utils.extractSOHData(bytes);
            int senderAddr = Utils.extractSOHSenderAddr(bytes);
            if (onetimeTimeoutSet) this.removeOnetimeSettings();
            this.raiseDebugSend(sohData, false);
            this.raiseReceived(sohData, senderAddr);
        }

        private static void watcher_DeviceRemoved(DeviceWatcher sender, DeviceInformationUpdate info)
        {
            DeviceRemoved?.Invoke(info.Id);
        }

        /// <summary>
        /// Encodes and writes one request, then arms the retry timer. With no subscribed
        /// characteristic it reconnects first; if that fails, the request is dropped without any
        /// event. A negative destAddr builds a frame with 17 and address 0. Otherwise it uses 18
        /// with the address cast to ushort, so 70000 becomes 4464. A null encoding is also dropped.
        /// </summary>
        public override void sendRequest(byte[] data, int destAddr = -1)
        {
            if (selectedCharactersistic == null)
            {
                // Uses the address given to the constructor.
                Boolean connected = this.connectToBluetooth(bluetoothAddress).Result;
                if (!connected) return;
            }
            //Encode data in SOH packet
            byte[] sohPacket = null;
            if (destAddr < 0)
                sohPacket = Utils.encodeSOH(17, 0, data);
            else
            {
                sohPacket = Utils.encodeSOH(18, (ushort)(destAddr), data);
            }
            if (sohPacket == null) return;
            //Clear the receive buffer, raise debug send to display the new message
            dataForDebug = data; dataForRetransmission = sohPacket;
            numRep = 0;
            packetBytes.Clear();
            packetLength = 0;
            raiseDebugSend(dataForDebug, true);

            DataWriter dataWriter = new DataWriter();
            dataWriter.WriteBytes(sohPacket);
            // Result blocks the caller until the Bluetooth stack reports a status for the write.
            var writeResult = selectedCharactersistic.WriteValueAsync(dataWriter.DetachBuffer(), GattWriteOption.WriteWithoutResponse).AsTask();
            var result = writeResult.Result;
            if (result == GattCommunicationStatus.Success)
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " SENT: " + BitConverter.ToString(sohPacket));
            else
            {
                Console.WriteLine("Error while sending chunk !");
                // After a failed write the timer is still started, so a resend or timeout event
                // follows.
                timer.Start();
                return;   
            }

            timer.Start();
        }

        private static void watcher_Stoped(BluetoothLEAdvertisementWatcher sender, BluetoothLEAdvertisementWatcherStoppedEventArgs args)
        {
        }


        /// <summary>
        /// Reports a name and address through DeviceAdded the first time an address advertises.
        /// Later advertisements from that address are ignored.
        /// </summary>
        private static void watcher_DeviceAdded(BluetoothLEAdvertisementWatcher sender, BluetoothLEAdvertisementReceivedEventArgs args)
        {

            ulong address = args.BluetoothAddress;
            String name = args.Advertisement.LocalName;
            if (!devicesFound.Contains(address))
            {
                devicesFound.Add(address);
                DeviceAdded?.Invoke(address, name);
            }
        }

        /// <summary>
        /// Timer-driven resend. numRep is incremented before the check, so with repeat 3 the frame
        /// is sent once by sendRequest and twice here, and the third elapse raises the timeout.
        /// With repeat 1 or less, the first elapse times out.
        /// </summary>
        private void sendRequest()
        {
            int repeat = this.repeat;
           
            if (selectedCharactersistic == null)
            {
                Boolean connected = connectToBluetooth(bluetoothAddress).Result;
                if (!connected) return;
                
            }
            numRep++;
            if (numRep < repeat)
            {
                // Clears any partial reply from the previous attempt, under the same lock the
                // notification handler uses.
                lock (packetBytes)
                {
                    packetBytes.Clear();
                    packetLength = 0;
                }
                raiseDebugSend(dataForDebug, true);
                DataWriter dataWriter = new DataWriter();
                dataWriter.WriteBytes(dataForRetransmission);
                var writeResult = selectedCharactersistic.WriteValueAsync(dataWriter.DetachBuffer()).AsTask();
                var result = writeResult.Result;
                if (result == GattCommunicationStatus.Success)
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " SENT: " + BitConverter.ToString(dataForRetransmission));
                else
                {
                    Console.WriteLine("Error while sending packet !");
                }
                // Stop then Start restarts the full interval from the moment of the resend, or of
                // the failed write, so a further resend or the timeout event follows.
                timer.Stop();
                timer.Start();
            }

            else
            {
                // Out of attempts: the timer stays stopped, a one-time timeout is reverted to the
                // normal interval, and the base timeout event is raised.
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.ffffff") + " PACKET TIMEOUT");
                timer.Stop();
                if (onetimeTimeoutSet) this.removeOnetimeSettings();
                base.raiseTimeout();
            }
        }

        /// <summary>
        /// Stops resends and drops a half-received reply. The shared device and its characteristic
        /// stay connected for the next request.
        /// </summary>
        public override void stopCommunication()
        {
            // Any exception from these reset steps is written to the console and not rethrown.
            try
            {
                removeOnetimeSettings();
                timer?.Stop();
                packetBytes.Clear();
                packetLength = 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
