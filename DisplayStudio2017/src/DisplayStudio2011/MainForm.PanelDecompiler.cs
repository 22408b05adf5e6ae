/*
 * Checks a byte-encoded panel layout and, if every part matches, appends the DisplejObjekat built
 * from it to DekompajliraniDO, preceded by a transition object when one was found. A single
 * cursor, index2, walks bPanel. Each marker byte selects a fixed-length slice that goes to a
 * Provera helper or to LoopPocetak, and the cursor advances by that length only when the result is
 * usable. Header records for loop, freeze, transition, animation and rolling speed come first,
 * then text entries and lines, then a trailing part. The four panel variable lists,
 * listaSlowRollingTekstova, the text counters and bFastRolling are reset and filled along the way.
 */
using ExpEvalTest;

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.IO.Ports;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;

using AviFile;
using System.Security.Cryptography;
using Gif.Components;
using Excel = Microsoft.Office.Interop.Excel;

namespace DisplayStudio2011
{
    public partial class MainForm : Form
    {
    /// <summary>
    /// bPanel must begin with a 0 byte. iDuzinaLC is only passed on to ProveraLoopaKraj. The return
    /// value is flag1, and the objects go into DekompajliraniDO only when it is true. The panel
    /// variable lists and bFastRolling are reset even when the call ends up returning false.
    /// </summary>
    private bool DekompajlerPanela(byte[] bPanel, int iDuzinaLC)
    {
      // displejObjekat1 is the panel being built and is the object added at the end.
      // displejObjekat3 and displejObjekat4 only receive animation and image probe results, whose
      // fields are copied into displejObjekat1.
      DisplejObjekat displejObjekat1 = new DisplejObjekat();
      // Stays null unless a 16 record is accepted by ProveraPrelaza. When set, it is stored as its
      // own "Prelaz" object and added to DekompajliraniDO before displejObjekat1.
      DisplejObjekat displejObjekat2 = (DisplejObjekat) null;
      DisplejObjekat displejObjekat3 = new DisplejObjekat();
      DisplejObjekat displejObjekat4 = new DisplejObjekat();
      // textObject2 is the text entry being filled. textObject1 takes each helper's result and
      // doubles as a flag: once it is null, the remaining field steps of that entry are skipped.
      DisplejObjekat.TextObject textObject1 = new DisplejObjekat.TextObject();
      DisplejObjekat.TextObject textObject2 = new DisplejObjekat.TextObject();
      // Each panel variable appends one item to all four lists at once, so an index means the same
      // variable in each. Replacing the lists here keeps values from an earlier panel out of this
      // one.
      this.listaIndeksaPromenljivihPanela = new List<int>();
      this.listaVrednostiPromenljivihPanela = new List<int>();
      this.listaKoordinatnihOsaPromenljivihPanela = new List<int>();
      this.listaPromeneVrednostiPromenljivihPanela = new List<int>();
      // Fast rolling starts on unless bFastRollingAlwaysOff is set. The rolling speed section
      // turns it off when it finds two 22 records in a row.
      if (!this.bFastRollingAlwaysOff)
        this.bFastRolling = true;
      else
        this.bFastRolling = false;
      // flag1 is the overall result, and most failed checks only clear it while parsing goes on.
      // num1 is the cursor position just after the last accepted loop start, which
      // ProveraLoopaKraj checks loop end records against. flag2 records that an animation was
      // found.
      bool flag1 = true;
      int index1 = 0;
      int num1 = 0;
      bool flag2 = false;
      // The value -1 means no image or animation. The blinking branch later checks for a value of
      // 0 or more before it reads a repeated image record.
      displejObjekat1.IndeksMedija = -1;
      // Any panel whose first byte is not 0 is rejected before any state beyond the lists and
      // bFastRolling is touched.
      if ((int) bPanel[index1] != 0)
        return false;
      int index2 = index1 + 1;
      // A 36 or 44 in the second position clears flag1, but the cursor stays on that byte. None of
      // the later markers can match it, so the call falls through and returns false.
      if ((int) bPanel[index2] == 36)
        flag1 = false;
      if ((int) bPanel[index2] == 44)
        flag1 = false;
      // A 33 byte here is skipped and carries no data.
      if ((int) bPanel[index2] == 33)
        ++index2;
      if ((int) bPanel[index2] == 22)
      {
        // The five bytes from the 22 marker onward go to LoopPocetak, and a result below 0 leaves
        // the cursor unmoved. The stored Loop is one less than the result, so a result of 3 gives
        // Loop 2 and a result of 1 gives Loop 0. Loop 0 behaves as no loop in every later Loop > 0
        // check.
        int num2 = this.LoopPocetak(this.IskopirajIzNiza(bPanel, index2, 5));
        if (num2 > -1)
        {
          displejObjekat1.Loop = num2 - 1;
          index2 += 5;
          num1 = index2;
        }
      }
      // A freeze record is four bytes: 3, a mode byte that must be 0 or 1, then a big-endian
      // 16-bit value. For example, 3,0,1,44 gives 1*256+44 = 300. A value of 0 is stored as 1, so
      // an accepted freeze record never leaves Freeze at 0.
      if ((int) bPanel[index2] == 3)
      {
        if ((int) bPanel[index2 + 1] == 0 || (int) bPanel[index2 + 1] == 1)
        {
          displejObjekat1.Freeze = (int) bPanel[index2 + 2] * 256 + (int) bPanel[index2 + 3];
          if (displejObjekat1.Freeze == 0)
            displejObjekat1.Freeze = 1;
          index2 += 4;
        }
        else
          flag1 = false;
      }
      // The Length check requires at least one byte after the seven-byte 16 record, so the next
      // marker test can read it. The record is tried first as a transition and then as an
      // animation, and a record that is neither fails the panel.
      if ((int) bPanel[index2] == 16)
      {
        if (bPanel.Length > index2 + 7)
        {
          displejObjekat2 = this.ProveraPrelaza(this.IskopirajIzNiza(bPanel, index2, 7));
          if (displejObjekat2 == null)
          {
            displejObjekat3 = this.ProveraAnimacije(this.IskopirajIzNiza(bPanel, index2, 7));
            if (displejObjekat3 != null)
            {
              // An animation takes the frame rate and media index from the probe and sets flag2.
              // flag2 makes the method skip the whole rolling and text section below.
              displejObjekat1.FrameRate = displejObjekat3.FrameRate;
              displejObjekat1.IndeksMedija = displejObjekat3.IndeksMedija;
              displejObjekat1.TipElementa = "Animacija";
              index2 += 7;
              flag2 = true;
              // With an active loop, the four bytes right after the animation must form a loop end
              // that ProveraLoopaKraj accepts against num1. Otherwise the panel fails and the
              // cursor stays put.
              if (displejObjekat1.Loop > 0)
              {
                flag1 = this.ProveraLoopaKraj(this.IskopirajIzNiza(bPanel, index2, 4), num1, iDuzinaLC);
                if (flag1)
                  index2 += 4;
              }
            }
            else
              flag1 = false;
          }
          else
          {
            // LoopAfterWipe is set when a loop start was read before this transition.
            displejObjekat2.TipElementa = "Prelaz";
            if (displejObjekat1.Loop > 0)
              displejObjekat1.LoopAfterWipe = true;
            index2 += 7;
          }
          // A loop start may also follow the transition or animation. When one follows a
          // transition, LoopAfterWipe is cleared, because the loop now starts after the
          // transition.
          if ((int) bPanel[index2] == 22)
          {
            int num2 = this.LoopPocetak(this.IskopirajIzNiza(bPanel, index2, 5));
            if (num2 > -1)
            {
              displejObjekat1.Loop = num2 - 1;
              index2 += 5;
              num1 = index2;
              if (displejObjekat1.Loop > 0 && displejObjekat2 != null)
                displejObjekat1.LoopAfterWipe = false;
            }
          }
          // Same four-byte freeze format as in the header, with a zero value again raised to 1.
          if ((int) bPanel[index2] == 3)
          {
            if ((int) bPanel[index2 + 1] == 0 || (int) bPanel[index2 + 1] == 1)
            {
              displejObjekat1.Freeze = (int) bPanel[index2 + 2] * 256 + (int) bPanel[index2 + 3];
              if (displejObjekat1.Freeze == 0)
                displejObjekat1.Freeze = 1;
              index2 += 4;
            }
            else
              flag1 = false;
          }
          // A second 16 record in this position is only tried as an animation, not as a
          // transition. A missing byte after it or a failed probe fails the panel.
          if ((int) bPanel[index2] == 16)
          {
            if (bPanel.Length > index2 + 7)
            {
              displejObjekat3 = this.ProveraAnimacije(this.IskopirajIzNiza(bPanel, index2, 7));
              if (displejObjekat3 != null)
              {
                displejObjekat1.FrameRate = displejObjekat3.FrameRate;
                displejObjekat1.IndeksMedija = displejObjekat3.IndeksMedija;
                displejObjekat1.TipElementa = "Animacija";
                index2 += 7;
                flag2 = true;
                if (displejObjekat1.Loop > 0)
                {
                  flag1 = this.ProveraLoopaKraj(this.IskopirajIzNiza(bPanel, index2, 4), num1, iDuzinaLC);
                  if (flag1)
                    index2 += 4;
                }
              }
              else
                flag1 = false;
            }
            else
              flag1 = false;
          }
        }
        else
          flag1 = false;
      }
      // An animation panel carries no text, so the rolling, image and text sections run only when
      // no animation was read.
      if (!flag2)
      {
        if ((int) bPanel[index2] == 15)
        {
          // This record is two bytes, and the speed is capped at 8, so a stored byte of 12 becomes
          // 8.
          displejObjekat1.RollingSpeed = (int) bPanel[index2 + 1];
          if (displejObjekat1.RollingSpeed > 8)
            displejObjekat1.RollingSpeed = 8;
          index2 += 2;
          if ((int) bPanel[index2] == 22)
          {
            // Two 22 records back to back switch the panel into slow rolling mode: RollingText is
            // set and bFastRolling is cleared. The first record is passed to LoopPocetak, but its
            // result is not stored and does not set Loop.
            if (bPanel.Length > index2 + 5 && (int) bPanel[index2 + 5] == 22)
            {
              displejObjekat1.RollingText = true;
              this.bFastRolling = false;
              this.LoopPocetak(this.IskopirajIzNiza(bPanel, index2, 5));
              index2 += 5;
              while ((int) bPanel[index2] == 22)
              {
                // Each further five-byte 22 record defines one variable. Byte +1 is its index, and
                // bytes +3 and +4 form a big-endian value read as signed 16-bit, so 0xFF,0xFE =
                // 65534 becomes -2. Byte +2 is not read. The axis and change entries start at 0.
                this.listaIndeksaPromenljivihPanela.Add((int) bPanel[index2 + 1]);
                int int32 = Convert.ToInt32((int) bPanel[index2 + 3] * 256 + (int) bPanel[index2 + 4]);
                if (int32 < 32768)
                  this.listaVrednostiPromenljivihPanela.Add(int32);
                else
                  this.listaVrednostiPromenljivihPanela.Add(int32 - 65536);
                this.listaKoordinatnihOsaPromenljivihPanela.Add(0);
                this.listaPromeneVrednostiPromenljivihPanela.Add(0);
                index2 += 5;
              }
              // A loop end later in the panel is checked against the position after the last
              // variable record.
              num1 = index2;
            }
            else
            {
              // A single 22 record is an ordinary loop start, with the same one-less rule as in
              // the header.
              int num2 = this.LoopPocetak(this.IskopirajIzNiza(bPanel, index2, 5));
              if (num2 > -1)
              {
                displejObjekat1.Loop = num2 - 1;
                index2 += 5;
                num1 = index2;
              }
            }
          }
          // A loop that starts here, after a transition read in the header, does not count as
          // starting before that transition.
          if (displejObjekat1.Loop > 0 && displejObjekat2 != null)
            displejObjekat1.LoopAfterWipe = false;
          // After the rolling speed section, a 16 record is only accepted as a transition.
          // Anything else there fails the panel.
          if ((int) bPanel[index2] == 16)
          {
            displejObjekat2 = this.ProveraPrelaza(this.IskopirajIzNiza(bPanel, index2, 7));
            if (displejObjekat2 != null)
            {
              displejObjekat2.TipElementa = "Prelaz";
              if (displejObjekat1.Loop > 0)
                displejObjekat1.LoopAfterWipe = true;
              index2 += 7;
            }
            else
              flag1 = false;
          }
        }
        // When the byte here is not 13, the whole text body is skipped and flag1 keeps its value.
        // A 13 that is not followed by 5 fails the panel.
        if ((int) bPanel[index2] == 13)
        {
          ++index2;
          if ((int) bPanel[index2] == 5)
          {
            ++index2;
            // An optional four-byte image record comes before the text entries. If ProveraSlike
            // rejects it, the cursor does not move and displejObjekat1 stays without media.
            if ((int) bPanel[index2] == 40)
            {
              displejObjekat4 = this.ProveraSlike(this.IskopirajIzNiza(bPanel, index2, 4));
              if (displejObjekat4 != null)
              {
                displejObjekat1.IndeksMedija = displejObjekat4.IndeksMedija;
                displejObjekat1.TipElementa = "Slika";
                index2 += 4;
              }
            }
            // num2 counts rolling text records (41) and num3 counts static text records (4) in the
            // first frame. The repeated-frame checks later rely on both counts.
            int num2 = 0;
            int num3 = 0;
            // The slow rolling list and text counters are cleared so that each panel starts from
            // zero. iIndeksPredhodnogTeksta is -1 until the first entry has been read.
            this.listaSlowRollingTekstova = new List<SlowRollingText>();
            this.iBrojacSvihTekstova = 0;
            this.iBrojacSvihSlowRollingTekstova = 0;
            this.iIndeksPredhodnogTeksta = -1;
            // Each pass reads one entry, and its fields must appear in this order: X (8 with four
            // bytes, or 10 with three), optional Y (9 or 11), a required font/zoom record (12), an
            // optional colour record, then a text record (4 or 41). An entry that starts with 34
            // is a horizontal line handled in the fallback branch.
            while ((int) bPanel[index2] == 8 || (int) bPanel[index2] == 10 || (int) bPanel[index2] == 34)
            {
              textObject2 = new DisplejObjekat.TextObject();
              // Defaults are full intensity and the current BojaPiksela colour. A colour record
              // replaces them.
              textObject2.Intenzitet = (int) byte.MaxValue;
              textObject2.BojaObjekta[0] = BojaPiksela.R;
              textObject2.BojaObjekta[1] = BojaPiksela.G;
              textObject2.BojaObjekta[2] = BojaPiksela.B;
              // Resetting textObject1 to null makes an entry that starts with 34 skip every field
              // step, so it lands in the horizontal line branch.
              textObject1 = (DisplejObjekat.TextObject) null;
              if ((int) bPanel[index2] == 8)
              {
                // The four-byte X form can also set the rolling flag, while the three-byte form
                // sets only X. A rejected X record stops reading entries altogether.
                textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 4), 1, 0);
                if (textObject1 != null)
                {
                  textObject2.Xpoz = textObject1.Xpoz;
                  textObject2.RollingText = textObject1.RollingText;
                  index2 += 4;
                }
                else
                {
                  flag1 = false;
                  break;
                }
              }
              if ((int) bPanel[index2] == 10)
              {
                textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 3), 0, 0);
                if (textObject1 != null)
                {
                  textObject2.Xpoz = textObject1.Xpoz;
                  index2 += 3;
                }
                else
                {
                  flag1 = false;
                  break;
                }
              }
              if (textObject1 != null)
              {
                // A rejected Y record leaves textObject1 null. The rest of the entry is then
                // skipped and flag1 is cleared, but the loop goes on.
                if ((int) bPanel[index2] == 9)
                {
                  textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 4), 1, 1);
                  if (textObject1 != null)
                  {
                    textObject2.Ypoz = textObject1.Ypoz;
                    textObject2.RollingText = textObject1.RollingText;
                    index2 += 4;
                  }
                  else
                    flag1 = false;
                }
                if ((int) bPanel[index2] == 11)
                {
                  textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 3), 0, 1);
                  if (textObject1 != null)
                  {
                    textObject2.Ypoz = textObject1.Ypoz;
                    index2 += 3;
                  }
                  else
                    flag1 = false;
                }
              }
              if (textObject1 != null)
              {
                // Every text entry needs a font/zoom record at this point. Without one, the entry
                // is dropped and the panel fails.
                if ((int) bPanel[index2] == 12)
                {
                  textObject1 = this.ProveraFontaZooma(this.IskopirajIzNiza(bPanel, index2, 2));
                  textObject2.FontIndex = textObject1.FontIndex;
                  textObject2.Zoom = textObject1.Zoom;
                  index2 += 2;
                }
                else
                {
                  textObject1 = (DisplejObjekat.TextObject) null;
                  flag1 = false;
                }
              }
              if (textObject1 != null)
              {
                // The colour marker is the bTColor field rather than a fixed byte. The record is
                // two bytes on grayscale displays and five on RGB displays, and on any other
                // display type no colour record is read.
                if (this.tipdispleja == MainForm.TipDispleja.Grayscale)
                {
                  if ((int) bPanel[index2] == (int) this.bTColor)
                  {
                    textObject1 = this.ProveraBojeObjekta(this.IskopirajIzNiza(bPanel, index2, 2));
                    textObject2.Intenzitet = textObject1.Intenzitet;
                    textObject2.BojaObjekta = textObject1.BojaObjekta;
                    index2 += 2;
                  }
                }
                else if (this.tipdispleja == MainForm.TipDispleja.RGB && (int) bPanel[index2] == (int) this.bTColor)
                {
                  textObject1 = this.ProveraBojeObjekta(this.IskopirajIzNiza(bPanel, index2, 5));
                  textObject2.Intenzitet = textObject1.Intenzitet;
                  textObject2.BojaObjekta = textObject1.BojaObjekta;
                  index2 += 5;
                }
              }
              if (textObject1 != null)
              {
                // The font index must fall inside iFontEncodingsFlpFonts; otherwise the text
                // counts as rejected. That font's encoding is passed to ProveraTeksta. A missing
                // text record drops the entry without clearing flag1.
                if ((int) bPanel[index2] == 4 || (int) bPanel[index2] == 41)
                {
                  if ((int) bPanel[index2] == 4)
                  {
                    textObject1 = this.iFontEncodingsFlpFonts.Count <= textObject2.FontIndex ? (DisplejObjekat.TextObject) null : this.ProveraTeksta(this.IskopirajIzNiza(bPanel, index2, 4), 0, 0, this.iFontEncodingsFlpFonts[textObject2.FontIndex]);
                    if (textObject1 != null)
                    {
                      textObject2.Text = textObject1.Text;
                      textObject2.Tip = textObject1.Tip;
                      ++num3;
                      index2 += 4;
                    }
                    else
                      flag1 = false;
                  }
                  if ((int) bPanel[index2] == 41)
                  {
                    // For a rolling text record, num2 is passed to ProveraTeksta as the ordinal of
                    // this rolling text. The entry's X is forced to 0 and its speed is copied from
                    // the panel.
                    textObject1 = this.iFontEncodingsFlpFonts.Count <= textObject2.FontIndex ? (DisplejObjekat.TextObject) null : this.ProveraTeksta(this.IskopirajIzNiza(bPanel, index2, 5), 1, num2, this.iFontEncodingsFlpFonts[textObject2.FontIndex]);
                    if (textObject1 != null)
                    {
                      textObject2.Text = textObject1.Text;
                      textObject2.Tip = textObject1.Tip;
                      textObject2.RollingText = true;
                      textObject2.RollingType = 0;
                      textObject2.Xpoz = 0;
                      textObject2.RollingSpeed = displejObjekat1.RollingSpeed;
                      ++num2;
                      index2 += 5;
                    }
                    else
                      flag1 = false;
                  }
                }
                else
                  textObject1 = (DisplejObjekat.TextObject) null;
              }
              if (textObject1 != null)
              {
                // Any rolling entry, whether marked by its X or Y record or by a 41 record, makes
                // the whole panel rolling.
                if (textObject2.RollingText)
                {
                  displejObjekat1.RollingText = true;
                  textObject2.RollingSpeed = displejObjekat1.RollingSpeed;
                }
                displejObjekat1.Textobjects.Add(textObject2);
              }
              else
              {
                // An entry that did not complete may still hold a colour record followed by a
                // two-byte 34 line record, whose second byte is the line's Y. The line keeps the
                // default or the just-read colour and is stored with Tip "HorizontalLine".
                if ((int) bPanel[index2] == (int) this.bTColor)
                {
                  if (this.tipdispleja == MainForm.TipDispleja.Grayscale)
                  {
                    textObject1 = this.ProveraBojeObjekta(this.IskopirajIzNiza(bPanel, index2, 2));
                    textObject2.Intenzitet = textObject1.Intenzitet;
                    textObject2.BojaObjekta = textObject1.BojaObjekta;
                    index2 += 2;
                  }
                  else if (this.tipdispleja == MainForm.TipDispleja.RGB)
                  {
                    textObject1 = this.ProveraBojeObjekta(this.IskopirajIzNiza(bPanel, index2, 5));
                    textObject2.Intenzitet = textObject1.Intenzitet;
                    textObject2.BojaObjekta = textObject1.BojaObjekta;
                    index2 += 5;
                  }
                }
                if ((int) bPanel[index2] == 34)
                {
                  textObject2.Ypoz = (int) bPanel[index2 + 1];
                  index2 += 2;
                  textObject2.Tip = "HorizontalLine";
                  displejObjekat1.Textobjects.Add(textObject2);
                }
              }
              // The counters advance once per pass, including passes that stored nothing.
              this.iIndeksPredhodnogTeksta = this.iBrojacSvihTekstova;
              ++this.iBrojacSvihTekstova;
            }
            // "Tekst" replaces the "Slika" set by an image record whenever at least one entry or
            // line was stored.
            if (displejObjekat1.Textobjects.Count > 0)
              displejObjekat1.TipElementa = "Tekst";
            // Fast rolling text must be closed by a single 45 byte. Slow rolling panels have no
            // such byte.
            if (displejObjekat1.RollingText && this.bFastRolling)
            {
              if ((int) bPanel[index2] == 45)
                ++index2;
              else
                flag1 = false;
            }
            if ((int) bPanel[index2] == 3)
            {
              if ((int) bPanel[index2 + 1] == 0 || (int) bPanel[index2 + 1] == 1)
              {
                displejObjekat1.Freeze = (int) bPanel[index2 + 2] * 256 + (int) bPanel[index2 + 3];
                if (displejObjekat1.Freeze == 0)
                  displejObjekat1.Freeze = 1;
                index2 += 4;
              }
              else
                flag1 = false;
            }
            // A 7 byte opens the trailing part. If it is absent, the method stops matching here
            // and returns whatever flag1 already holds.
            if ((int) bPanel[index2] == 7)
            {
              ++index2;
              if ((int) bPanel[index2] == 16)
              {
                // A transition here is recorded like the one in the header, including
                // LoopAfterWipe when a loop is active.
                displejObjekat2 = this.ProveraPrelaza(this.IskopirajIzNiza(bPanel, index2, 7));
                if (displejObjekat2 != null)
                {
                  displejObjekat2.TipElementa = "Prelaz";
                  if (displejObjekat1.Loop > 0)
                    displejObjekat1.LoopAfterWipe = true;
                  index2 += 7;
                }
                else
                  flag1 = false;
              }
              // With an active loop, a four-byte 29 record is checked by ProveraLoopaKraj against
              // the position saved in num1.
              if (displejObjekat1.Loop > 0 && (int) bPanel[index2] == 29)
              {
                flag1 = this.ProveraLoopaKraj(this.IskopirajIzNiza(bPanel, index2, 4), num1, iDuzinaLC);
                if (flag1)
                  index2 += 4;
              }
              // A 44 byte ends the panel without being consumed. The panel keeps "Slika" when it
              // had an image, and is marked "Tekst" otherwise.
              if ((int) bPanel[index2] == 44)
              {
                if (displejObjekat1.TipElementa != "Slika")
                  displejObjekat1.TipElementa = "Tekst";
              }
              else if (displejObjekat1.RollingText && !this.bFastRolling)
              {
                // In slow rolling mode, two-byte records follow: 23 adds 1 and 24 subtracts 1 from
                // a variable's change count. The second byte names the variable. The panel list is
                // indexed by that byte minus 3, so 23,5 raises
                // listaPromeneVrednostiPromenljivihPanela[2]. Each SlowRollingText that lists the
                // same variable index is adjusted too.
                while ((int) bPanel[index2] == 23 || (int) bPanel[index2] == 24)
                {
                  if ((int) bPanel[index2] == 23)
                  {
                    this.listaPromeneVrednostiPromenljivihPanela[(int) bPanel[index2 + 1] - 3] = Convert.ToInt32(this.listaPromeneVrednostiPromenljivihPanela[(int) bPanel[index2 + 1] - 3] + 1);
                    for (int index4 = 0; index4 < this.listaSlowRollingTekstova.Count; ++index4)
                    {
                      for (int index6 = 0; index6 < this.listaSlowRollingTekstova[index4].BrojPromenljivihTeksta; ++index6)
                      {
                        if (this.listaSlowRollingTekstova[index4].listaIndeksaPromenljivihTeksta[index6] == (int) bPanel[index2 + 1])
                          this.listaSlowRollingTekstova[index4].listaPromeneVrednostiPromenljivihTeksta[index6] = Convert.ToInt32(this.listaSlowRollingTekstova[index4].listaPromeneVrednostiPromenljivihTeksta[index6] + 1);
                      }
                    }
                  }
                  else
                  {
                    this.listaPromeneVrednostiPromenljivihPanela[(int) bPanel[index2 + 1] - 3] = Convert.ToInt32(this.listaPromeneVrednostiPromenljivihPanela[(int) bPanel[index2 + 1] - 3] - 1);
                    for (int index4 = 0; index4 < this.listaSlowRollingTekstova.Count; ++index4)
                    {
                      for (int index6 = 0; index6 < this.listaSlowRollingTekstova[index4].BrojPromenljivihTeksta; ++index6)
                      {
                        if (this.listaSlowRollingTekstova[index4].listaIndeksaPromenljivihTeksta[index6] == (int) bPanel[index2 + 1])
                          this.listaSlowRollingTekstova[index4].listaPromeneVrednostiPromenljivihTeksta[index6] = Convert.ToInt32(this.listaSlowRollingTekstova[index4].listaPromeneVrednostiPromenljivihTeksta[index6] - 1);
                      }
                    }
                  }
                  index2 += 2;
                }
                // index7 moves only on rolling entries, so the n-th rolling text object is paired
                // with the n-th SlowRollingText entry. The start position relative to the
                // iSirinaDispleja by iVisinaDispleja area picks RollingType, and the coordinate
                // that moved is reset.
                int index7 = 0;
                for (int index4 = 0; index4 < displejObjekat1.Textobjects.Count; ++index4)
                {
                  if (displejObjekat1.Textobjects[index4].RollingText)
                  {
                    textObject2 = displejObjekat1.Textobjects[index4];
                    if (textObject2.Xpoz >= this.iSirinaDispleja)
                    {
                      // When X starts past the right edge and the text has one variable: axis 0
                      // gives type 0 with X 0. Another axis gives type 2 for a positive change and
                      // 3 otherwise, with Y set to 0. For example, width 96, X 100 and one axis-0
                      // variable give type 0.
                      if (this.listaSlowRollingTekstova[index7].BrojPromenljivihTeksta == 1)
                      {
                        if (this.listaSlowRollingTekstova[index7].listaKoordinatnihOsaPromenljivihTeksta[0] == 0)
                        {
                          textObject2.RollingType = 0;
                          textObject2.Xpoz = 0;
                        }
                        else if (this.listaSlowRollingTekstova[index7].listaPromeneVrednostiPromenljivihTeksta[0] > 0)
                        {
                          textObject2.RollingType = 2;
                          textObject2.Ypoz = 0;
                        }
                        else
                        {
                          textObject2.RollingType = 3;
                          textObject2.Ypoz = 0;
                        }
                      }
                      else if (textObject2.Ypoz < 0)
                      {
                        textObject2.RollingType = 4;
                        textObject2.Xpoz = 0;
                        textObject2.Ypoz = 0;
                      }
                      else if (textObject2.Ypoz >= this.iVisinaDispleja)
                      {
                        textObject2.RollingType = 6;
                        textObject2.Xpoz = 0;
                        // For types 6 and 7, the first two bytes of the entry's font file are read
                        // from sPutanjaFontovi plus the FontFile of the flpFonts control at
                        // FontIndex. Y becomes the display height minus the second byte, so height
                        // 32 and a byte of 16 give Y 16.
                        FileStream fileStream = new FileStream(this.sPutanjaFontovi + ((DisplejObjekat) this.flpFonts.Controls[textObject2.FontIndex]).FontFile, FileMode.Open, FileAccess.Read);
                        BinaryReader binaryReader = new BinaryReader((Stream) fileStream);
                        byte[] buffer = binaryReader.ReadBytes(2);
                        binaryReader.Close();
                        fileStream.Dispose();
                        int num5 = (int) buffer[1];
                        textObject2.Ypoz = this.iVisinaDispleja - num5;
                      }
                    }
                    else if (textObject2.Xpoz < 0)
                    {
                      // A start left of the left edge mirrors the right-edge case, using types 1,
                      // 5 and 7 in place of 0, 4 and 6.
                      if (this.listaSlowRollingTekstova[index7].BrojPromenljivihTeksta == 1)
                      {
                        if (this.listaSlowRollingTekstova[index7].listaKoordinatnihOsaPromenljivihTeksta[0] == 0)
                        {
                          textObject2.RollingType = 1;
                          textObject2.Xpoz = 0;
                        }
                        else if (this.listaSlowRollingTekstova[index7].listaPromeneVrednostiPromenljivihTeksta[0] > 0)
                        {
                          textObject2.RollingType = 2;
                          textObject2.Ypoz = 0;
                        }
                        else
                        {
                          textObject2.RollingType = 3;
                          textObject2.Ypoz = 0;
                        }
                      }
                      else if (textObject2.Ypoz < 0)
                      {
                        textObject2.RollingType = 5;
                        textObject2.Xpoz = 0;
                        textObject2.Ypoz = 0;
                      }
                      else if (textObject2.Ypoz >= this.iVisinaDispleja)
                      {
                        textObject2.RollingType = 7;
                        textObject2.Xpoz = 0;
                        FileStream fileStream = new FileStream(this.sPutanjaFontovi + ((DisplejObjekat) this.flpFonts.Controls[textObject2.FontIndex]).FontFile, FileMode.Open, FileAccess.Read);
                        BinaryReader binaryReader = new BinaryReader((Stream) fileStream);
                        byte[] buffer = binaryReader.ReadBytes(2);
                        binaryReader.Close();
                        fileStream.Dispose();
                        int num5 = (int) buffer[1];
                        textObject2.Ypoz = this.iVisinaDispleja - num5;
                      }
                    }
                    else if (textObject2.Ypoz < 0)
                    {
                      textObject2.RollingType = 2;
                      textObject2.Ypoz = 0;
                    }
                    else if (textObject2.Ypoz >= this.iVisinaDispleja)
                    {
                      textObject2.RollingType = 3;
                      textObject2.Ypoz = 0;
                    }
                    ++index7;
                  }
                }
                // After the variable records, a four-byte loop end must pass ProveraLoopaKraj and
                // be followed directly by 44. Both are required even when Loop is 0.
                flag1 = this.ProveraLoopaKraj(this.IskopirajIzNiza(bPanel, index2, 4), num1, iDuzinaLC);
                if (flag1)
                {
                  index2 += 4;
                  if ((int) bPanel[index2] == 44)
                    flag1 = true;
                  else
                    flag1 = false;
                }
              }
              else if ((int) bPanel[index2] == 13)
              {
                ++index2;
                if ((int) bPanel[index2] == 5)
                {
                  ++index2;
                  if (displejObjekat1.RollingText)
                  {
                    // This branch runs with RollingText set only in fast rolling mode, since slow
                    // rolling is handled above. ProveraRollingTekst reads seven bytes and supplies
                    // SirinaTeksta. index4 keeps the position after that record, for the inner
                    // loop end check further down.
                    DisplejObjekat displejObjekat5 = this.ProveraRollingTekst(this.IskopirajIzNiza(bPanel, index2, 7));
                    if (displejObjekat5 != null)
                    {
                      displejObjekat1.SirinaTeksta = displejObjekat5.SirinaTeksta;
                      index2 += 7;
                      int index4 = index2;
                      if ((int) bPanel[index2] == 5)
                      {
                        ++index2;
                        int[] numArray = new int[num2];
                        int num6 = 0;
                        for (int index6 = 0; index6 < displejObjekat1.Textobjects.Count; ++index6)
                        {
                          if (displejObjekat1.Textobjects[index6].RollingText)
                          {
                            numArray[num6] = index6;
                            ++num6;
                          }
                        }
                        int num7 = 0;
                        // After a 5 byte, num2 two-byte markers (42 or 48) are expected, each
                        // carrying its own ordinal. For num2 = 2 that is 42,0 then 48,1, in either
                        // marker. A wrong ordinal fails the panel. Any other byte is passed over
                        // without moving the cursor.
                        for (int index6 = 0; index6 < num2; ++index6)
                        {
                          if ((int) bPanel[index2] == 42)
                          {
                            if ((int) bPanel[index2 + 1] == index6)
                            {
                              ++num7;
                              index2 += 2;
                            }
                            else
                            {
                              flag1 = false;
                              break;
                            }
                          }
                          else if ((int) bPanel[index2] == 48)
                          {
                            if ((int) bPanel[index2 + 1] == index6)
                            {
                              ++num7;
                              index2 += 2;
                            }
                            else
                            {
                              flag1 = false;
                              break;
                            }
                          }
                        }
                        // Repeated entries use the same layout as the first frame and are compared
                        // one by one, starting at Textobjects[num2]. With num2 = 1, the first
                        // repeated entry must match the second stored entry. Any differing field
                        // clears flag1.
                        int num8 = 0;
                        int index8 = num2;
                        while ((int) bPanel[index2] == 8 || (int) bPanel[index2] == 10)
                        {
                          textObject2 = new DisplejObjekat.TextObject();
                          textObject2.Intenzitet = (int) byte.MaxValue;
                          textObject2.BojaObjekta[0] = BojaPiksela.R;
                          textObject2.BojaObjekta[1] = BojaPiksela.G;
                          textObject2.BojaObjekta[2] = BojaPiksela.B;
                          textObject1 = (DisplejObjekat.TextObject) null;
                          if ((int) bPanel[index2] == 8)
                          {
                            textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 4), 1, 0);
                            if (textObject1 != null)
                            {
                              textObject2.Xpoz = textObject1.Xpoz;
                              textObject2.RollingText = textObject1.RollingText;
                              index2 += 4;
                              if (displejObjekat1.Textobjects[index8].Xpoz != textObject2.Xpoz)
                                flag1 = false;
                            }
                            else
                            {
                              flag1 = false;
                              break;
                            }
                          }
                          if ((int) bPanel[index2] == 10)
                          {
                            textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 3), 0, 0);
                            if (textObject1 != null)
                            {
                              textObject2.Xpoz = textObject1.Xpoz;
                              index2 += 3;
                              if (displejObjekat1.Textobjects[index8].Xpoz != textObject2.Xpoz)
                                flag1 = false;
                            }
                            else
                            {
                              flag1 = false;
                              break;
                            }
                          }
                          if (textObject1 != null)
                          {
                            if ((int) bPanel[index2] == 9)
                            {
                              textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 4), 1, 1);
                              if (textObject1 != null)
                              {
                                textObject2.Ypoz = textObject1.Ypoz;
                                textObject2.RollingText = textObject1.RollingText;
                                index2 += 4;
                                if (displejObjekat1.Textobjects[index8].Ypoz != textObject2.Ypoz)
                                  flag1 = false;
                              }
                              else
                                flag1 = false;
                            }
                            if ((int) bPanel[index2] == 11)
                            {
                              textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 3), 0, 1);
                              if (textObject1 != null)
                              {
                                textObject2.Ypoz = textObject1.Ypoz;
                                index2 += 3;
                                if (displejObjekat1.Textobjects[index8].Ypoz != textObject2.Ypoz)
                                  flag1 = false;
                              }
                              else
                                flag1 = false;
                            }
                            if (textObject1 != null)
                            {
                              if ((int) bPanel[index2] == 12)
                              {
                                textObject1 = this.ProveraFontaZooma(this.IskopirajIzNiza(bPanel, index2, 2));
                                textObject2.FontIndex = textObject1.FontIndex;
                                textObject2.Zoom = textObject1.Zoom;
                                index2 += 2;
                                // Font index and zoom must both match the stored entry, or parsing
                                // of this entry stops and the panel fails.
                                if (displejObjekat1.Textobjects[index8].FontIndex != textObject2.FontIndex || displejObjekat1.Textobjects[index8].Zoom != textObject2.Zoom)
                                {
                                  textObject1 = (DisplejObjekat.TextObject) null;
                                  flag1 = false;
                                }
                              }
                              else
                              {
                                textObject1 = (DisplejObjekat.TextObject) null;
                                flag1 = false;
                              }
                              if (textObject1 != null)
                              {
                                if (this.tipdispleja == MainForm.TipDispleja.Grayscale)
                                {
                                  if ((int) bPanel[index2] == (int) this.bTColor)
                                  {
                                    textObject1 = this.ProveraBojeObjekta(this.IskopirajIzNiza(bPanel, index2, 2));
                                    textObject2.Intenzitet = textObject1.Intenzitet;
                                    textObject2.BojaObjekta = textObject1.BojaObjekta;
                                    index2 += 2;
                                    // On grayscale displays, intensity and all three colour bytes
                                    // must match. On RGB displays, only the three colour bytes are
                                    // compared.
                                    if (displejObjekat1.Textobjects[index8].Intenzitet != textObject2.Intenzitet || (int) displejObjekat1.Textobjects[index8].BojaObjekta[0] != (int) textObject2.BojaObjekta[0] || (int) displejObjekat1.Textobjects[index8].BojaObjekta[1] != (int) textObject2.BojaObjekta[1] || (int) displejObjekat1.Textobjects[index8].BojaObjekta[2] != (int) textObject2.BojaObjekta[2])
                                    {
                                      textObject1 = (DisplejObjekat.TextObject) null;
                                      flag1 = false;
                                    }
                                  }
                                }
                                else if (this.tipdispleja == MainForm.TipDispleja.RGB && (int) bPanel[index2] == (int) this.bTColor)
                                {
                                  textObject1 = this.ProveraBojeObjekta(this.IskopirajIzNiza(bPanel, index2, 5));
                                  textObject2.Intenzitet = textObject1.Intenzitet;
                                  textObject2.BojaObjekta = textObject1.BojaObjekta;
                                  index2 += 5;
                                  if ((int) displejObjekat1.Textobjects[index8].BojaObjekta[0] != (int) textObject2.BojaObjekta[0] || (int) displejObjekat1.Textobjects[index8].BojaObjekta[1] != (int) textObject2.BojaObjekta[1] || (int) displejObjekat1.Textobjects[index8].BojaObjekta[2] != (int) textObject2.BojaObjekta[2])
                                  {
                                    textObject1 = (DisplejObjekat.TextObject) null;
                                    flag1 = false;
                                  }
                                }
                                if (textObject1 != null)
                                {
                                  if ((int) bPanel[index2] == 4 || (int) bPanel[index2] == 41)
                                  {
                                    if ((int) bPanel[index2] == 4)
                                    {
                                      textObject1 = this.iFontEncodingsFlpFonts.Count <= textObject2.FontIndex ? (DisplejObjekat.TextObject) null : this.ProveraTeksta(this.IskopirajIzNiza(bPanel, index2, 4), 0, 0, this.iFontEncodingsFlpFonts[textObject2.FontIndex]);
                                      if (textObject1 != null)
                                      {
                                        textObject2.Text = textObject1.Text;
                                        textObject2.Tip = textObject1.Tip;
                                        // num8 counts static text records in the repeated frame,
                                        // and it must equal num3 from the first frame.
                                        ++num8;
                                        index2 += 4;
                                        if (displejObjekat1.Textobjects[index8].Text != textObject2.Text)
                                          flag1 = false;
                                      }
                                      else
                                        flag1 = false;
                                    }
                                    if ((int) bPanel[index2] == 41)
                                    {
                                      textObject1 = this.iFontEncodingsFlpFonts.Count <= textObject2.FontIndex ? (DisplejObjekat.TextObject) null : this.ProveraTeksta(this.IskopirajIzNiza(bPanel, index2, 5), 1, num2, this.iFontEncodingsFlpFonts[textObject2.FontIndex]);
                                      if (textObject1 != null)
                                      {
                                        textObject2.Text = textObject1.Text;
                                        textObject2.Tip = textObject1.Tip;
                                        textObject2.RollingText = true;
                                        textObject2.RollingType = 0;
                                        textObject2.Xpoz = 0;
                                        textObject2.RollingSpeed = displejObjekat1.RollingSpeed;
                                        ++num2;
                                        index2 += 5;
                                        flag1 = false;
                                      }
                                      else
                                        flag1 = false;
                                    }
                                  }
                                  else
                                    textObject1 = (DisplejObjekat.TextObject) null;
                                }
                              }
                            }
                          }
                          // index8 also steps over a stored horizontal line, because the repeated
                          // frame's loop accepts only 8 and 10 entries and no 34 lines.
                          ++index8;
                          if (displejObjekat1.Textobjects.Count > index8 && displejObjekat1.Textobjects[index8].Tip == "HorizontalLine")
                            ++index8;
                        }
                        if (num8 == num3)
                        {
                          // The repeated frame must be followed by 7. A transition may come next,
                          // then a loop end checked against index4, then, with an active loop, an
                          // outer loop end checked against num1, then a 44 byte.
                          if ((int) bPanel[index2] == 7)
                          {
                            ++index2;
                            if ((int) bPanel[index2] == 16)
                            {
                              displejObjekat2 = this.ProveraPrelaza(this.IskopirajIzNiza(bPanel, index2, 7));
                              if (displejObjekat2 != null)
                              {
                                displejObjekat2.TipElementa = "Prelaz";
                                if (displejObjekat1.Loop > 0)
                                  displejObjekat1.LoopAfterWipe = true;
                                index2 += 7;
                              }
                              else
                                flag1 = false;
                            }
                            flag1 = flag1 && this.ProveraLoopaKraj(this.IskopirajIzNiza(bPanel, index2, 4), index4, iDuzinaLC);
                            if (flag1)
                            {
                              index2 += 4;
                              if (displejObjekat1.Loop > 0)
                              {
                                flag1 = this.ProveraLoopaKraj(this.IskopirajIzNiza(bPanel, index2, 5), num1, iDuzinaLC);
                                if (flag1)
                                {
                                  index2 += 4;
                                  if ((int) bPanel[index2] != 44)
                                    flag1 = false;
                                }
                              }
                              else if ((int) bPanel[index2] != 44)
                                flag1 = false;
                            }
                          }
                          else
                            flag1 = false;
                        }
                        else
                          flag1 = false;
                      }
                      else
                        flag1 = false;
                    }
                    else
                      flag1 = false;
                  }
                  else
                    displejObjekat1.Blinking = true;
                  if (displejObjekat1.Blinking)
                  {
                    // The image record is read again only when the first frame had media. A
                    // rejected image here fails the panel.
                    if (displejObjekat1.IndeksMedija >= 0 && (int) bPanel[index2] == 40)
                    {
                      displejObjekat4 = this.ProveraSlike(this.IskopirajIzNiza(bPanel, index2, 4));
                      if (displejObjekat4 != null)
                        index2 += 4;
                      else
                        flag1 = false;
                    }
                    // displejObjekat5 only collects the second frame's entries for comparison and
                    // is never added to DekompajliraniDO.
                    DisplejObjekat displejObjekat5 = new DisplejObjekat();
                    while ((int) bPanel[index2] == 8 || (int) bPanel[index2] == 10 || (int) bPanel[index2] == 34)
                    {
                      textObject2 = new DisplejObjekat.TextObject();
                      textObject2.Intenzitet = (int) byte.MaxValue;
                      textObject2.BojaObjekta[0] = BojaPiksela.R;
                      textObject2.BojaObjekta[1] = BojaPiksela.G;
                      textObject2.BojaObjekta[2] = BojaPiksela.B;
                      textObject1 = (DisplejObjekat.TextObject) null;
                      if ((int) bPanel[index2] == 8)
                      {
                        textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 4), 1, 0);
                        if (textObject1 != null)
                        {
                          textObject2.Xpoz = textObject1.Xpoz;
                          textObject2.RollingText = textObject1.RollingText;
                          index2 += 4;
                        }
                        else
                        {
                          flag1 = false;
                          break;
                        }
                      }
                      if ((int) bPanel[index2] == 10)
                      {
                        textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 3), 0, 0);
                        if (textObject1 != null)
                        {
                          textObject2.Xpoz = textObject1.Xpoz;
                          index2 += 3;
                        }
                        else
                        {
                          flag1 = false;
                          break;
                        }
                      }
                      if (textObject1 != null)
                      {
                        if ((int) bPanel[index2] == 9)
                        {
                          textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 4), 1, 1);
                          if (textObject1 != null)
                          {
                            textObject2.Ypoz = textObject1.Ypoz;
                            textObject2.RollingText = textObject1.RollingText;
                            index2 += 4;
                          }
                          else
                            flag1 = false;
                        }
                        if ((int) bPanel[index2] == 11)
                        {
                          textObject1 = this.ProveraXY(this.IskopirajIzNiza(bPanel, index2, 3), 0, 1);
                          if (textObject1 != null)
                          {
                            textObject2.Ypoz = textObject1.Ypoz;
                            index2 += 3;
                          }
                          else
                            flag1 = false;
                        }
                        if (textObject1 != null)
                        {
                          if ((int) bPanel[index2] == 12)
                          {
                            textObject1 = this.ProveraFontaZooma(this.IskopirajIzNiza(bPanel, index2, 2));
                            textObject2.FontIndex = textObject1.FontIndex;
                            textObject2.Zoom = textObject1.Zoom;
                            index2 += 2;
                          }
                          else
                          {
                            textObject1 = (DisplejObjekat.TextObject) null;
                            flag1 = false;
                          }
                          if (textObject1 != null)
                          {
                            if (this.tipdispleja == MainForm.TipDispleja.Grayscale)
                            {
                              if ((int) bPanel[index2] == (int) this.bTColor)
                              {
                                textObject1 = this.ProveraBojeObjekta(this.IskopirajIzNiza(bPanel, index2, 2));
                                textObject2.Intenzitet = textObject1.Intenzitet;
                                textObject2.BojaObjekta = textObject1.BojaObjekta;
                                index2 += 2;
                                // Colour checks in this frame compare against
                                // Textobjects[this.iBrojac], a form field, not against the entry
                                // at the same position.
                                if (displejObjekat1.Textobjects[this.iBrojac].Intenzitet != textObject2.Intenzitet || (int) displejObjekat1.Textobjects[this.iBrojac].BojaObjekta[0] != (int) textObject2.BojaObjekta[0] || (int) displejObjekat1.Textobjects[this.iBrojac].BojaObjekta[1] != (int) textObject2.BojaObjekta[1] || (int) displejObjekat1.Textobjects[this.iBrojac].BojaObjekta[2] != (int) textObject2.BojaObjekta[2])
                                {
                                  textObject1 = (DisplejObjekat.TextObject) null;
                                  flag1 = false;
                                }
                              }
                            }
                            else if (this.tipdispleja == MainForm.TipDispleja.RGB && (int) bPanel[index2] == (int) this.bTColor)
                            {
                              textObject1 = this.ProveraBojeObjekta(this.IskopirajIzNiza(bPanel, index2, 5));
                              textObject2.Intenzitet = textObject1.Intenzitet;
                              textObject2.BojaObjekta = textObject1.BojaObjekta;
                              index2 += 5;
                              if ((int) displejObjekat1.Textobjects[this.iBrojac].BojaObjekta[0] != (int) textObject2.BojaObjekta[0] || (int) displejObjekat1.Textobjects[this.iBrojac].BojaObjekta[1] != (int) textObject2.BojaObjekta[1] || (int) displejObjekat1.Textobjects[this.iBrojac].BojaObjekta[2] != (int) textObject2.BojaObjekta[2])
                              {
                                textObject1 = (DisplejObjekat.TextObject) null;
                                flag1 = false;
                              }
                            }
                            if (textObject1 != null)
                            {
                              if ((int) bPanel[index2] == 4 || (int) bPanel[index2] == 41)
                              {
                                if ((int) bPanel[index2] == 4)
                                {
                                  textObject1 = this.iFontEncodingsFlpFonts.Count <= textObject2.FontIndex ? (DisplejObjekat.TextObject) null : this.ProveraTeksta(this.IskopirajIzNiza(bPanel, index2, 4), 0, 0, this.iFontEncodingsFlpFonts[textObject2.FontIndex]);
                                  if (textObject1 != null)
                                  {
                                    textObject2.Text = textObject1.Text;
                                    textObject2.Tip = textObject1.Tip;
                                    index2 += 4;
                                  }
                                  else
                                    flag1 = false;
                                }
                                if ((int) bPanel[index2] == 41)
                                {
                                  textObject1 = this.iFontEncodingsFlpFonts.Count <= textObject2.FontIndex ? (DisplejObjekat.TextObject) null : this.ProveraTeksta(this.IskopirajIzNiza(bPanel, index2, 5), 1, num2, this.iFontEncodingsFlpFonts[textObject2.FontIndex]);
                                  if (textObject1 != null)
                                  {
                                    textObject2.Text = textObject1.Text;
                                    textObject2.Tip = textObject1.Tip;
                                    textObject2.RollingText = true;
                                    textObject2.RollingType = 0;
                                    textObject2.Xpoz = 0;
                                    textObject2.RollingSpeed = displejObjekat1.RollingSpeed;
                                    ++num2;
                                    index2 += 5;
                                    flag1 = false;
                                    textObject1 = (DisplejObjekat.TextObject) null;
                                  }
                                  else
                                    flag1 = false;
                                }
                              }
                              else
                                textObject1 = (DisplejObjekat.TextObject) null;
                            }
                          }
                        }
                      }
                      if (textObject1 != null)
                        displejObjekat5.Textobjects.Add(textObject2);
                      if ((int) bPanel[index2] == 34)
                      {
                        textObject2.Ypoz = (int) bPanel[index2 + 1];
                        index2 += 2;
                        textObject2.Tip = "HorizontalLine";
                        displejObjekat5.Textobjects.Add(textObject2);
                      }
                    }
                    // Every entry in the first frame blinks unless the second frame repeats it. A
                    // "Text" entry counts as repeated when its text, X, Y, font and zoom all
                    // match, and a line when its Y matches. With A and B first and only A second,
                    // A gets Blinking false and B true.
                    if (displejObjekat5.Textobjects.Count > 0)
                    {
                      for (int index6 = 0; index6 < displejObjekat1.Textobjects.Count; ++index6)
                      {
                        DisplejObjekat.TextObject textObject3 = displejObjekat1.Textobjects[index6];
                        bool flag4 = true;
                        for (int index7 = 0; index7 < displejObjekat5.Textobjects.Count; ++index7)
                        {
                          DisplejObjekat.TextObject textObject4 = displejObjekat5.Textobjects[index7];
                          if (textObject3.Tip == "Text" && textObject3.Text == textObject4.Text && (textObject3.Xpoz == textObject4.Xpoz && textObject3.Ypoz == textObject4.Ypoz) && (textObject3.FontIndex == textObject4.FontIndex && textObject3.Zoom == textObject4.Zoom))
                            flag4 = false;
                          if (textObject3.Tip == "HorizontalLine" && textObject3.Ypoz == textObject4.Ypoz)
                            flag4 = false;
                        }
                        displejObjekat1.Textobjects[index6].Blinking = flag4;
                      }
                    }
                    else
                    {
                      // An empty second frame leaves nothing to compare, so every entry blinks.
                      for (int index6 = 0; index6 < displejObjekat1.Textobjects.Count; ++index6)
                        displejObjekat1.Textobjects[index6].Blinking = true;
                    }
                    // Same freeze format as before, so the second frame can carry its own freeze
                    // value.
                    if ((int) bPanel[index2] == 3)
                    {
                      if ((int) bPanel[index2 + 1] == 0 || (int) bPanel[index2 + 1] == 1)
                      {
                        displejObjekat1.Freeze = (int) bPanel[index2 + 2] * 256 + (int) bPanel[index2 + 3];
                        if (displejObjekat1.Freeze == 0)
                          displejObjekat1.Freeze = 1;
                        index2 += 4;
                      }
                      else
                        flag1 = false;
                    }
                    if ((int) bPanel[index2] == 7)
                    {
                      ++index2;
                      if ((int) bPanel[index2] == 16)
                      {
                        displejObjekat2 = this.ProveraPrelaza(this.IskopirajIzNiza(bPanel, index2, 7));
                        if (displejObjekat2 != null)
                        {
                          displejObjekat2.TipElementa = "Prelaz";
                          if (displejObjekat1.Loop > 0)
                            displejObjekat1.LoopAfterWipe = true;
                          index2 += 7;
                        }
                        else
                          flag1 = false;
                      }
                      // With an active loop, an optional 24 record whose second byte is 1 or 2 may
                      // come before the loop end. Any other second byte fails the panel.
                      if (displejObjekat1.Loop > 0)
                      {
                        if ((int) bPanel[index2] == 24)
                        {
                          if (bPanel[index2 + 1] == (byte) 1 | bPanel[index2 + 1] == (byte) 2)
                            index2 += 2;
                          else
                            flag1 = false;
                        }
                        flag1 = this.ProveraLoopaKraj(this.IskopirajIzNiza(bPanel, index2, 5), num1, iDuzinaLC);
                        if (flag1)
                          index2 += 4;
                      }
                      // The blinking form must also end with a 44 byte, which is left in place
                      // like the other panel ends.
                      if ((int) bPanel[index2] != 44)
                        flag1 = false;
                    }
                    else
                      flag1 = false;
                  }
                }
                else
                  flag1 = false;
              }
              else
                flag1 = false;
            }
          }
          else
            flag1 = false;
        }
      }
      // The transition goes in first and the panel object second, so readers of DekompajliraniDO
      // see them in that order. On failure neither object is added.
      if (flag1)
      {
        if (displejObjekat2 != null)
          this.DekompajliraniDO.Add(displejObjekat2);
        this.DekompajliraniDO.Add(displejObjekat1);
      }
      return flag1;
    }
  }
}
