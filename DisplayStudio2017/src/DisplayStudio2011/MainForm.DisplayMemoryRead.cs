/*
 * Reads data back from a display over TCP or a serial port, and keeps the editor's copy buffers.
 * Each of the three reader methods splits a requested length into blocks and sends one SOHbyte
 * request per block. It then waits for a reply, checks it with ValidSOH, takes the payload that
 * starts at byte 7 and appends it to a growing result, optionally writing each block to
 * fsOcitavanje as a hex line. They share the fields stream, bOcitaj, bNoAnswer and the serial wait
 * counters, so reads must not overlap, and bNoAnswer must be false on entry for any data to be
 * collected. The remaining helpers join or insert byte arrays, size a display object and keep the
 * timeline and library copy buffers free of duplicates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {

     /// <summary>
     /// Reads iDuzina bytes from external memory as consecutive numbered blocks, starting at block
     /// iBlok, with operation 4. For media type 3 the whole block is payload. For other types the
     /// last 8 bytes of each block are not payload, so each block gives iBlockSize - 8 bytes. The
     /// result can be shorter than iDuzina: a reply that fails stops the loop, and one that is too
     /// short adds nothing.
     /// </summary>
     private byte[] OcitavanjeEksterneMemorijeDispleja(Int32 iDuzina,Int32 iBlockSize,Int32 iBlok,Int32 iTipMedija,string sImeMedija)
     {
         byte[] bBafer;
         // When logging is on, the medium name is written first as a header line for the hex dump
         // that follows.
         if (bDownloadLoging)
         {
             bBafer = defaultEnkoding.GetBytes(sImeMedija+System.Environment.NewLine);
             fsOcitavanje.Write(bBafer, 0, bBafer.Length);
         }

         Int32 iBrojBlokova = 0;
         // Block count is a ceiling division, so a partial final block still gets a request.
         // Example: iDuzina 1000, iBlockSize 256, type not 3 gives 1000 / 248 = 4.03, so 5 blocks.
         // iBlockSize must exceed 8 on this path, or the decimal division throws.
         if (iTipMedija != 3)
         {
             iBrojBlokova = (Int32)Math.Ceiling((decimal)iDuzina / (decimal)(iBlockSize - 8));
         }
         else
         {
             iBrojBlokova = (Int32)Math.Ceiling((decimal)iDuzina / (decimal)(iBlockSize));
         }         
         // Operation code 4 is sent with a block number as its second argument, unlike operation 3
         // in the internal memory reader, which is sent with an address.
         Byte bOperacija = 4;
         Byte[] bDisplejResponse = null;
         Byte[] bPuniNiz = new Byte[0];
         for (Int32 i = 0; i < iBrojBlokova; i++)
         {

             Byte[] bNeki;
             if (iTipMedija != 3)
             {
                 bNeki = new Byte[iBlockSize - 8];
             }
             else
             {
                 bNeki = new Byte[iBlockSize];
             }
             // The request always carries the full iBlockSize as a big-endian byte pair, even for
             // the shorter final block; 256 becomes 0x01, 0x00.
             Byte[] bBlockSize = new Byte[2];
             bBlockSize[0] = (Byte)(iBlockSize / 256);
             bBlockSize[1] = (Byte)(iBlockSize % 256);
             Int32 iBrojac = 0;
             // Only the final block buffer is sized to the remainder; continuing the example, 1000
             // - 4 * 248 = 8 bytes. iBlok is incremented before the call and iBlok - 1 is sent, so
             // the first request uses the iBlok passed in and each later request uses the next
             // number.
             if (i == iBrojBlokova - 1)
             {
                 if (iTipMedija != 3)
                 {
                     iBrojac = iDuzina - i * (iBlockSize - 8);
                 }
                 else
                 {
                     iBrojac = iDuzina - i * (iBlockSize);
                 }
                 iBlok = iBlok + 1;
                 bDisplejResponse = SOHbyte(bOperacija, (UInt32)iBlok-1, bBlockSize);
                 bNeki = new Byte[iBrojac];
             }
             else
             {
                 iBlok++;
                 bDisplejResponse = SOHbyte(bOperacija, (UInt32)iBlok-1, bBlockSize);
             }
             // Over TCP the reply is read in full: exactly iBlockSize + 9 bytes, which must fit
             // the 512-byte buffer, then trimmed to that length before ValidSOH checks it. A
             // failed check or any exception sets bNoAnswer, shows a message and ends the loop, so
             // no further blocks are requested.
             if (DisplayStudio2011.Properties.Settings.Default.bEthernet)
             {
                 try
                 {
                     stream.Write(bDisplejResponse, 0, bDisplejResponse.Length);
                     bOcitaj = new Byte[512];
                     ProcitajPotpuno(bOcitaj, iBlockSize + 9);
                     bOcitaj = IskopirajIzNiza(bOcitaj, 0, iBlockSize + 9);
                             if (!ValidSOH(bOcitaj))
                             {
                                 bNoAnswer = true;
                                 System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                                 break;
                             }
                 }
                 catch
                 {
                     bNoAnswer = true;
                     MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                     break;
                 }
             }
             else
             {
                 // Over serial, the reply is not read here. The loop only waits in 10 ms steps for
                 // bOcitaoCOM to become true, with bOcitaj filled elsewhere. After 100 steps,
                 // about one second, the request is sent again, for at most three attempts before
                 // giving up. If the port is closed, no request is sent and no waiting occurs.
                 if (SerijskaKom.comport.IsOpen)
                 {
                     SerijskaKom.comport.Write(bDisplejResponse,0,bDisplejResponse.Length);
                     iBrojacCekanjaCOM = 0;
                     iBrojacPonavljanjaCOM = 0;
                     bOcitaoCOM = false;
                     bENQReading = false;
                     bOcitaj = new Byte[0];
                     while (!bOcitaoCOM & iBrojacCekanjaCOM < 100 & iBrojacPonavljanjaCOM < 3)
                     {
                         Cekaj(10);
                         iBrojacCekanjaCOM++;
                         if (iBrojacCekanjaCOM == 100)
                         {
                             iBrojacCekanjaCOM = 0;
                             iBrojacPonavljanjaCOM = iBrojacPonavljanjaCOM + 1;
                             bOcitaj = new Byte[0];
                             if (iBrojacPonavljanjaCOM < 3)
                             {
                                 SerijskaKom.comport.Write(bDisplejResponse, 0, bDisplejResponse.Length);
                             }
                             
                         }                                                                         
                     }
                     if (!bOcitaoCOM)
                     {
                         bNoAnswer = true;
                         System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                         break;
                     }
                     
                 }
             }
             // A reply has 7 leading bytes before the payload and 9 bytes of framing in all. The
             // payload is copied from offset 7 only when the reply is long enough; otherwise this
             // block adds nothing to the result.
             if (!bNoAnswer)
             {
                 if (bNeki.Length <= (bOcitaj.Length - 9))
                 {
                     for (Int32 o = 0; o < bNeki.Length; o++)
                     {
                         bNeki[o] = bOcitaj[o + 7];
                     }
                     bPuniNiz = DodajuBajtNiz(bPuniNiz, bNeki);
                 }
             }
             // Each block becomes one log line: the block number in decimal padded to four digits,
             // the same number in hex, then each payload byte as a space-padded two-digit hex
             // value, for example 0005(0x0005): 0A FF.
             if (bDownloadLoging)
             {
                 string sNeki = null;
                 sNeki = sNeki + (iBlok - 1).ToString().PadLeft(4, '0') + "(0x" + (iBlok - 1).ToString("X4") + "):";
                 for (Int32 o = 0; o < bNeki.Length; o++)
                 {
                     sNeki = sNeki + bNeki[o].ToString("X2").PadLeft(2, '0').PadLeft(3, ' ');
                 }
                 sNeki = sNeki + System.Environment.NewLine;
                 Byte[] bNeki2 = defaultEnkoding.GetBytes(sNeki);
                 fsOcitavanje.Write(bNeki2, 0, bNeki2.Length);
             }
         }         
         return bPuniNiz;
      }
     /// <summary>
     /// Reads a medium stored as a chain of blocks in external memory. Every block gives iBlockSize
     /// - 8 bytes of payload, and the two bytes right after the payload hold the number of the next
     /// block to request, big-endian. The first request uses iBlok; each later one uses the number
     /// taken from the previous reply.
     /// </summary>
     private byte[] OcitavanjeMedijaizEksterneMemorijeDispleja(Int32 iDuzina, Int32 iBlockSize, Int32 iBlok, string sImeMedija)
     {
         Int32 iBlokIndex = 0;
         byte[] bBafer;
         if (bDownloadLoging)
         {
             bBafer = defaultEnkoding.GetBytes(sImeMedija + System.Environment.NewLine);
             fsOcitavanje.Write(bBafer, 0, bBafer.Length);
         }


         Int32 iBrojBlokova = 0;

         // There is no media-type branch here: the 8 trailing bytes of each block are always
         // excluded from the payload, and the first two of them carry the chain link.
         iBrojBlokova = (Int32)Math.Ceiling((decimal)iDuzina / (decimal)(iBlockSize - 8));
         
         Byte bOperacija = 4;
         Byte[] bDisplejResponse = null; 
         Byte[] bPuniNiz = new Byte[0];
         for (Int32 i = 0; i < iBrojBlokova; i++)
         {

             
                 Byte[] bNeki;
                 bNeki = new Byte[iBlockSize - 8];

                 Byte[] bBlockSize = new Byte[2];
                 bBlockSize[0] = (Byte)(iBlockSize / 256);
                 bBlockSize[1] = (Byte)(iBlockSize % 256);
                 Int32 iBrojac = 0;
                 // The first block goes to iBlok. If the whole medium fits in one block, that
                 // block is also the last, so its buffer is cut to iDuzina; for example, iDuzina
                 // 100 with iBlockSize 256 reads one block of 100 bytes.
                 if (i == 0)
                 {
                     if (iDuzina <=  iBlockSize - 8)
                     {
                     
                         iBrojac = iDuzina;
                         bNeki = new Byte[iBrojac];
                         bDisplejResponse = SOHbyte(bOperacija, (UInt32)iBlok, bBlockSize);
                     }
                     else
                     {
                         bDisplejResponse = SOHbyte(bOperacija, (UInt32)iBlok, bBlockSize);
                     }
                     

                 }
                 else if (i == iBrojBlokova - 1)
                 {
                 
                         // A final block after the first is sized to the remainder and requested
                         // by the link from the previous reply. Example: iDuzina 600, iBlockSize
                         // 256 gives 3 blocks, the last of 600 - 2 * 248 = 104 bytes.
                         iBrojac = iDuzina - i * (iBlockSize - 8);
                         bNeki = new Byte[iBrojac];
                     bDisplejResponse = SOHbyte(bOperacija, (UInt32)iBlokIndex, bBlockSize);
                 }
                 else
                 {
                     // Middle blocks are full size and also follow the chain through iBlokIndex.
                     bDisplejResponse = SOHbyte(bOperacija, (UInt32)iBlokIndex, bBlockSize);
                 }
                 // Transport handling matches the external memory reader. TCP reads exactly
                 // iBlockSize + 9 bytes, and serial waits on bOcitaoCOM with up to three attempts.
                 // Any failure sets bNoAnswer and ends the loop.
                 if (DisplayStudio2011.Properties.Settings.Default.bEthernet)
                 {
                     try
                     {
                         stream.Write(bDisplejResponse, 0, bDisplejResponse.Length);
                         bOcitaj = new Byte[512];
                         ProcitajPotpuno(bOcitaj, iBlockSize + 9);
                         bOcitaj = IskopirajIzNiza(bOcitaj, 0, iBlockSize + 9);
                    
                                 if (!ValidSOH(bOcitaj))
                                 {
                                     bNoAnswer = true;
                                     System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                                     break;
                                 }
                    
                     }
                     catch
                     {
                         bNoAnswer = true;
                         System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                         break;
                     }
                 }
                 else
                 {
                     if (SerijskaKom.comport.IsOpen)
                     {
                         SerijskaKom.comport.Write(bDisplejResponse, 0, bDisplejResponse.Length);
                         iBrojacCekanjaCOM = 0;
                         iBrojacPonavljanjaCOM = 0;
                         bOcitaoCOM = false;
                         bENQReading = false;
                         bOcitaj = new Byte[0];
                         while (!bOcitaoCOM & iBrojacCekanjaCOM < 100 & iBrojacPonavljanjaCOM < 3)
                         {
                             Cekaj(10);
                             iBrojacCekanjaCOM++;
                             if (iBrojacCekanjaCOM == 100)
                             {
                                 iBrojacCekanjaCOM = 0;
                                 iBrojacPonavljanjaCOM = iBrojacPonavljanjaCOM + 1;
                                 bOcitaj = new Byte[0];
                                 if (iBrojacPonavljanjaCOM < 3)
                                 {
                                     SerijskaKom.comport.Write(bDisplejResponse, 0, bDisplejResponse.Length);
                                 }

                             }
                         }
                         if (!bOcitaoCOM)
                         {
                             bNoAnswer = true;
                             System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                             break;
                         }

                     }
                 }
                 // For every block after the first, iBlok is set to the block number just
                 // requested. This runs before iBlokIndex is updated from this reply, so the log
                 // below uses the current position in the chain, not the starting block.
                 if (i > 0)
                 {
                     iBlok = iBlokIndex;
                 }
                 if (!bNoAnswer)
                 {
                     if (bNeki.Length <= (bOcitaj.Length - 9))
                     {
                         for (Int32 o = 0; o < bNeki.Length; o++)
                         {
                             bNeki[o] = bOcitaj[o + 7];
                         }
                         // The next block number sits in the two bytes after the payload, at reply
                         // offsets iBlockSize - 1 and iBlockSize; 0x01 and 0x2C there mean the
                         // next request is for block 300. The link is only updated when this reply
                         // passed the length check, so a short reply leaves the previous link in
                         // place.
                         iBlokIndex = bOcitaj[7 + iBlockSize-8] * 256 + (bOcitaj[7 + iBlockSize-7]);
                         bPuniNiz = DodajuBajtNiz(bPuniNiz, bNeki);
                     }
                 }
                 // Uses the same log line format as the external memory reader, numbered with
                 // iBlok - 1.
                 if (bDownloadLoging)
                 {
                     string sNeki = null;
                     sNeki = sNeki + (iBlok - 1).ToString().PadLeft(4, '0') + "(0x" + (iBlok - 1).ToString("X4") + "):";
                     for (Int32 o = 0; o < bNeki.Length; o++)
                     {
                         sNeki = sNeki + bNeki[o].ToString("X2").PadLeft(2, '0').PadLeft(3, ' ');
                     }
                     sNeki = sNeki + System.Environment.NewLine;
                     Byte[] bNeki2 = defaultEnkoding.GetBytes(sNeki);
                     fsOcitavanje.Write(bNeki2, 0, bNeki2.Length);
                 }
         }
         return bPuniNiz;
      }
     /// <summary>
     /// Reads iDuzina bytes of internal memory from address iAddress in packets of iPacketSize,
     /// using operation 3 with an address instead of a block number. Unlike the block readers, the
     /// whole reply payload is data, and the length field matches the size of the packet actually
     /// requested.
     /// </summary>
     private byte[] OcitavanjeInterneMemorijeDispleja(Int32 iDuzina, Int32 iPacketSize, Int32 iAddress,string sImeBloka)
     {
         // Example: iDuzina 1000 with iPacketSize 256 gives 4 packets, at iAddress, +256, +512 and
         // +768. The last holds 1000 - 768 = 232 bytes and is sent with length bytes 0x00, 0xE8.
         Int32 iBrojBlokova = (Int32)Math.Ceiling((decimal)iDuzina / (decimal)iPacketSize);
         byte[] bNeki = new Byte[0];
         byte[] bDisplejResponse=null;
         Byte[] bPuniNiz = new Byte[0];
         if (bDownloadLoging)
         {
             Byte[] bBafer = defaultEnkoding.GetBytes(sImeBloka + System.Environment.NewLine);
             fsOcitavanje.Write(bBafer, 0, bBafer.Length);
         }
         for (Int32 i = 0; i < iBrojBlokova; i++)
         {
             bDisplejResponse = null;
             
             if (i == iBrojBlokova - 1)
             {
                 Int32 iBlokSize2 = iDuzina - i * iPacketSize;
                 bNeki = new Byte[iBlokSize2];
                 Byte[] bBlockSize2 = new Byte[2];
                 bBlockSize2[0] = (Byte)(iBlokSize2 / 256);
                 bBlockSize2[1] = (Byte)(iBlokSize2 % 256);
                 Byte bOperacija2 = 3;
                 bDisplejResponse = SOHbyte(bOperacija2, (UInt32)(iAddress + i * iPacketSize), bBlockSize2);
             }
             else
             {
                 bNeki = new Byte[iPacketSize];
                 Byte[] bBlockSize = new Byte[2];
                 bBlockSize[0] = (Byte)(iPacketSize / 256);
                 bBlockSize[1] = (Byte)(iPacketSize % 256);
                 Byte bOperacija2 = 3;
                 bDisplejResponse = SOHbyte(bOperacija2, (UInt32)(iAddress + i*iPacketSize), bBlockSize);
             }
             if (DisplayStudio2011.Properties.Settings.Default.bEthernet)
             {
                 try
                 {
                     stream.Write(bDisplejResponse, 0, bDisplejResponse.Length);
                     bOcitaj = new Byte[512];
                     // The TCP read here waits at most 3000 ms; the timeout stays set on the
                     // shared stream for later reads as well. The reply length follows the packet
                     // size, bNeki.Length + 9 bytes, and must fit the 512-byte buffer.
                     stream.ReadTimeout = 3000;
                     ProcitajPotpuno(bOcitaj, bNeki.Length + 9);
                     bOcitaj = IskopirajIzNiza(bOcitaj, 0, bNeki.Length + 9);
                             if (!ValidSOH(bOcitaj))
                             {
                                 bNoAnswer = true;
                                 System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                                 break;
                             }
                 }
                 catch
                 {
                     bNoAnswer = true;
                     MessageBox.Show(new Form() { TopMost = true }, sCantSendDatatoTCPPort + " " + sCurrentIPAddress, sTCPError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                     break;
                 }
             }
             else
             {
                 if (SerijskaKom.comport.IsOpen)
                 {
                     SerijskaKom.comport.Write(bDisplejResponse, 0, bDisplejResponse.Length);
                     iBrojacCekanjaCOM = 0;
                     iBrojacPonavljanjaCOM = 0;
                     bOcitaoCOM = false;
                     bENQReading = false;
                     bOcitaj = new Byte[0];
                     while (!bOcitaoCOM & iBrojacCekanjaCOM < 100 & iBrojacPonavljanjaCOM < 3)
                     {
                         Cekaj(10);
                         iBrojacCekanjaCOM++;
                         if (iBrojacCekanjaCOM == 100)
                         {
                             iBrojacCekanjaCOM = 0;
                             iBrojacPonavljanjaCOM = iBrojacPonavljanjaCOM + 1;
                             bOcitaj = new Byte[0];
                             if (iBrojacPonavljanjaCOM < 3)
                             {
                                 SerijskaKom.comport.Write(bDisplejResponse, 0, bDisplejResponse.Length);
                             }
                             
                         }                                                
                     }
                     if (!bOcitaoCOM)
                     {
                         bNoAnswer = true;
                         System.Windows.Forms.MessageBox.Show(new Form() { TopMost = true }, sErrorInCommunication);
                         break;
                     }
                     
                 }
             }
             if (!bNoAnswer)
             {
                 if (bNeki.Length <= (bOcitaj.Length - 9))
                 {
                     for (Int32 o = 0; o < bNeki.Length; o++)
                     {
                         bNeki[o] = bOcitaj[o + 7];
                     }
                     bPuniNiz = DodajuBajtNiz(bPuniNiz, bNeki);
                 }
             }
             if (bDownloadLoging)
             {
                 string sNeki = null;
                 // Log lines here are keyed by memory address rather than block number, in decimal
                 // and then in hex.
                 sNeki = sNeki + (iAddress + i * iPacketSize).ToString().PadLeft(4, '0') + "(0x" + (iAddress + i * iPacketSize).ToString("X4") + "):";
                 for (Int32 o = 0; o < bNeki.Length; o++)
                 {
                     sNeki = sNeki + bNeki[o].ToString("X2").PadLeft(2, '0').PadLeft(3, ' ');
                 }
                 sNeki = sNeki + System.Environment.NewLine;
                 Byte[] bNeki2 = defaultEnkoding.GetBytes(sNeki);
                 fsOcitavanje.Write(bNeki2, 0, bNeki2.Length);
             }
         }
         return bPuniNiz;
      }

     /// <summary>
     /// Returns a new array holding bOsnovni followed by bDodati, without changing either input.
     /// The readers call this once per block, so earlier data is copied again on every append.
     /// </summary>
     private Byte[] DodajuBajtNiz(Byte[] bOsnovni,Byte[] bDodati)
     {
       Byte[] combinedByte = new Byte[bOsnovni.Length + bDodati.Length];
       bOsnovni.CopyTo(combinedByte, 0);
       bDodati.CopyTo(combinedByte, bOsnovni.Length);       
       return combinedByte;
     }

     /// <summary>
     /// Stream.Read may return fewer bytes than asked, so this keeps reading until iBroj bytes are
     /// in bBafer from offset 0. A return of 0 means the connection closed and becomes an
     /// IOException. The callers catch that, and any other read exception such as a timeout, as a
     /// TCP error.
     /// </summary>
     private void ProcitajPotpuno(Byte[] bBafer, Int32 iBroj)
     {
         Int32 iProcitano = 0;
         while (iProcitano < iBroj)
         {
             Int32 iN = stream.Read(bBafer, iProcitano, iBroj - iProcitano);
             if (iN <= 0)
             {
                 throw new IOException();
             }
             iProcitano += iN;
         }
     }

     /// <summary>
     /// Copies bDodati into bOsnovni at iPozicija in place and returns the same array. If the copy
     /// would run past the end, bOsnovni is left untouched and null is returned; for example,
     /// length 10, position 8 and 3 bytes give 11 &gt; 10, so null.
     /// </summary>
     private Byte[] UmetniuBajtNiz(Byte[] bOsnovni, Int32 iPozicija, Byte[] bDodati)
     {
         if ((iPozicija + bDodati.Length) <= bOsnovni.Length)
         {
             bDodati.CopyTo(bOsnovni, iPozicija);
         }
         else
         {
             bOsnovni = null;
         }

         return bOsnovni;
     }
     /// <summary>
     /// Sizes a display object to the current display dimensions. The control is 14 pixels wider
     /// and 70 pixels taller than its picture, which sits 2 pixels from the left edge. A 128 x 32
     /// display gives a 142 x 102 control. The same object is returned.
     /// </summary>
     private DisplejObjekat PodesiVelicinuDO(DisplejObjekat displejobjekat)
     {
         displejobjekat.Width = iSirinaDispleja + 14;
         displejobjekat.Height = iVisinaDispleja + 70;
         displejobjekat.Slika.Width = iSirinaDispleja;
         displejobjekat.Slika.Height = iVisinaDispleja;
         displejobjekat.Slika.Left = 2;
         return displejobjekat;                  
     }
     /// <summary>
     /// Replaces the timeline copy buffer with the given object alone. Each old entry is
     /// invalidated before the list is cleared, so it gets repainted.
     /// </summary>
     private void OcistiCopyBaferiDodajNoviObjekat(DisplejObjekat displejobjekat)
     {
         for (Int32 i = 0; i < CopyBufferTimeline.Count; i++)
         {
             CopyBufferTimeline[i].Invalidate();
         }
         CopyBufferTimeline.Clear();
         DodajDisplejObjekatuCopyBafer(displejobjekat);
     }
     /// <summary>
     /// Adds the object to the timeline copy buffer only if it is not already there, compared with
     /// ==. Returns true when it was already present and so not added, and false when it was added.
     /// </summary>
     private Boolean DodajDisplejObjekatuCopyBafer(DisplejObjekat displejobjekat)
     {
         Boolean bPostoji = false;
         for (Int32 i = 0; i < CopyBufferTimeline.Count; i++)
         {
             if (displejobjekat == CopyBufferTimeline[i])
             {
                 bPostoji = true;
                 break;
             }
         }
         if (!bPostoji)
         {
             CopyBufferTimeline.Add(displejobjekat);
         }
         return bPostoji;
     }
     /// <summary>
     /// Library-buffer counterpart of the overload above, with the same duplicate test and the same
     /// meaning for the return value.
     /// </summary>
     private Boolean DodajDisplejObjekatuCopyBafer(LibraryObjekat libraryobjekat)
     {
         Boolean bPostoji = false;
         for (Int32 i = 0; i < CopyBufferLibrary.Count; i++)
         {
             if (libraryobjekat == CopyBufferLibrary[i])
             {
                 bPostoji = true;
                 break;
             }
         }
         if (!bPostoji)
         {
             CopyBufferLibrary.Add(libraryobjekat);
         }
         return bPostoji;
     }

     /// <summary>
     /// Reports whether the object is in the timeline copy buffer, using the same == test as the
     /// add methods, without changing the list.
     /// </summary>
     private Boolean DisplejObjekatPostojiuCopyBaferu(DisplejObjekat displejobjekat)
     {
         Boolean bPostoji = false;
         for (Int32 i = 0; i < CopyBufferTimeline.Count; i++)
         {
             if (displejobjekat == CopyBufferTimeline[i])
             {
                 bPostoji = true;
                 break;
             }
         }
         return bPostoji;
     }

     /// <summary>
     /// Library-buffer counterpart of the membership test above.
     /// </summary>
     private Boolean DisplejObjekatPostojiuCopyBaferu(LibraryObjekat libraryobjekat)
     {
         Boolean bPostoji = false;
         for (Int32 i = 0; i < CopyBufferLibrary.Count; i++)
         {
             if (libraryobjekat == CopyBufferLibrary[i])
             {
                 bPostoji = true;
                 break;
             }
         }
         return bPostoji;
     }
     /// <summary>
     /// Removes the object from the timeline copy buffer if the == search finds it, then stops. One
     /// removal is enough when entries were added through DodajDisplejObjekatuCopyBafer, because it
     /// skips duplicates.
     /// </summary>
     private void UkloniDisplejObjekatizCopyBafera(DisplejObjekat displejobjekat)
     {
         for (Int32 i = 0; i < CopyBufferTimeline.Count; i++)
         {
             if (displejobjekat == CopyBufferTimeline[i])
             {
                 CopyBufferTimeline.Remove(displejobjekat);
                 break;
             }
         }
     }
     /// <summary>
     /// Library-buffer counterpart of the removal above, stopping after the first match.
     /// </summary>
     private void UkloniDisplejObjekatizCopyBafera(LibraryObjekat libraryobjekat)
     {
         for (Int32 i = 0; i < CopyBufferLibrary.Count; i++)
         {
             if (libraryobjekat == CopyBufferLibrary[i])
             {
                 CopyBufferLibrary.Remove(libraryobjekat);
                 break;
             }
         }
     }
     /// <summary>
     /// Tests serializability by actually serializing obj, and so its whole object graph, with
     /// BinaryFormatter into a memory stream. On any exception it shows the exception text to the
     /// user and returns false.
     /// </summary>
     static bool IsSerializable(object obj) 
     {
         System.IO.MemoryStream stream = new System.IO.MemoryStream();
         System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
             new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
         try
         {
             formatter.Serialize(stream, obj);
             return true;
         }
         catch (Exception ex)
         {
             MessageBox.Show("Your object cannot be serialized. The reason is: " + ex.ToString());
             return false;
         }
    }
}    
}
