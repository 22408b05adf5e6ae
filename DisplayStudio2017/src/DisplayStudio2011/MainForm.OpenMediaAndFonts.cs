/*
 * Loads a saved project container and merges the fonts, images, wipes and animations it carries
 * into the program's media library. The container is read front to back in one pass. The steps
 * are: a version header, the display resolution, an optional display-type block, then counted
 * sections of fonts, images, wipes and animations, and finally a trailing block that is copied to
 * Ini.temp. A single result flag carries success through every stage. Each parsed media item is
 * compared byte for byte with the library entry of the same name. The user chooses whether to
 * overwrite a differing entry or keep both under a numbered name; in the second case Ini.temp is
 * rewritten to match. The library lists are rebuilt last, and the progress dialog's label and bar
 * are updated at every stage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using DDSUtils;
using System.Windows.Forms;

namespace DisplayStudio2011
{
    public partial class MainForm
	{
		/// <summary>
		/// Returns true only when every section parses, every stored name passes
		/// JeIspravnoImeFajla, the wide-font check passes, the trailing block is present and the
		/// user accepts the version and resolution prompts. lengthOfHeader tracks how many bytes
		/// have been consumed so far, and every length test compares the file length against it.
		/// </summary>
		private bool OpenMediaAndFontsFromFile(string sFile)
		{
		    // Once this is false, each later stage is skipped, and the stream is closed before the
		    // method returns.
		    var result = true;
            
            // Stays false until the timeline has been cleared for loading; it is set true in both
            // the adjusted-resolution and matching-resolution branches.
            bOpenFile = false;
            // Each section keeps parallel arrays indexed by entry. They stay null when the section
            // is absent or its count is zero, and the later stages test the name array for null to
            // skip that media kind.
            string[] sFontName = null;
			byte[][] bFonts = null;
			int[] iNumberOfRows = null;

			string[] sImageName = null;
			byte[][] bImages = null;
			int[] iNumberOfFramesImages = null;

			// Wipe entries also carry a two-byte type, and animation entries carry a two-byte
			// speed, which are read into iWipeTypes and iAnimationSpeed.
			string[] sWipeName = null;
			byte[][] bWipes = null;
			int[] iNumberOfFramesWipes = null, iWipeTypes = null;

			string[] sAnimationName = null;
			byte[][] bAnimations = null;
			int[] iNumberOfFramesAnimations = null, iAnimationSpeed = null;

			// The stream is read-only and strictly sequential. Each Read advances the position,
			// and lengthOfHeader is advanced by the same count so that it mirrors the position.
			var fajl = new FileStream(sFile, FileMode.Open, FileAccess.Read);
			var lengthOfHeader = 0;
			byte[] buffIsITDisplayStudioFile;
			// The header is the text of sDisplayStudioVersion followed by one major and one minor
			// version byte. The file must be strictly longer than that, otherwise the method fails
			// at the outer else.
			if (fajl.Length > (sDisplayStudioVersion.Length + 2))
			{
				buffIsITDisplayStudioFile = new byte[sDisplayStudioVersion.Length + 2];
				buffIsITDisplayStudioFile = new byte[sDisplayStudioVersion.Length + 2];
				// This reads the magic text and both version bytes in one call, so the last two
				// bytes of the buffer are the versions.
				fajl.Read(buffIsITDisplayStudioFile, 0, buffIsITDisplayStudioFile.Length);
				lengthOfHeader += buffIsITDisplayStudioFile.Length;
				// Only the text part is decoded with defaultEnkoding; the version bytes are
				// excluded from the comparison.
				string IsItDDS = defaultEnkoding.GetString(buffIsITDisplayStudioFile, 0, sDisplayStudioVersion.Length);

				// If the text differs, result is set false in the matching else and nothing else
				// is read.
				if (IsItDDS == sDisplayStudioVersion)
				{
					//ucitavanje verzije ddsa
					int fileDDSMajorVersionS = buffIsITDisplayStudioFile[buffIsITDisplayStudioFile.Length - 2];
					// The minor version appears only in the message text. Only the major versions
					// are compared.
					int fileDDSMinorVersionS = buffIsITDisplayStudioFile[buffIsITDisplayStudioFile.Length - 1];

					string fileDDSMajorVersionStr = fileDDSMajorVersionS.ToString();
					string fileDDSMinorVersionStr = fileDDSMinorVersionS.ToString();
					string iDisplayStudioMajorVersionStr = iDisplayStudioMajorVersion.ToString();
					string iDisplayStudioMinorVersionStr = iDisplayStudioMinorVersion.ToString();

					// Example: a file with major 3 opened by a build with major 2 raises the
					// warning. A file whose major is equal or lower continues without a prompt.
					if (fileDDSMajorVersionS > iDisplayStudioMajorVersion)
					{
                        if (MessageBox.Show((IWin32Window)new Form() { TopMost = true },
						       sDDSFileVersion + " (" + fileDDSMajorVersionStr + "." + fileDDSMinorVersionStr + ") " + sIsNewerThan + " " + sDisplayStudioVersion + "(" + iDisplayStudioMajorVersionStr + "." +
						       iDisplayStudioMinorVersionStr + ")" + sVersionDDS + ". " + sCompatibilityConflict,
						       sWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
						{                          
							// Declining aborts the load before the timeline or any settings are
							// touched.
							result = false;
						}

					}

                    if (result)
                    {
                        //citanje širine i visine dispelja za koji je napravljen projektni fajl        
					if (fajl.Length > lengthOfHeader + 4)
					{
						var buffWidthHeight = new byte[4];
						fajl.Read(buffWidthHeight, 0, buffWidthHeight.Length);
						lengthOfHeader += 4;
						// Each dimension is a two-byte big-endian value; bytes 0x00 0x80 0x00 0x20
						// give 128 by 32.
						int widthStoredFile = buffWidthHeight[0] * 256 + buffWidthHeight[1];
						int heightStoredFile = buffWidthHeight[2] * 256 + buffWidthHeight[3];

						// A mismatch asks whether to switch the display to the file's resolution;
						// a match goes straight to clearing the timeline.
						if (widthStoredFile != iSirinaDispleja || heightStoredFile != iVisinaDispleja)
						{
                            if (MessageBox.Show((IWin32Window)new Form() { TopMost = true },
									sDDSFileIsFor + " " + widthStoredFile.ToString() + "x" + heightStoredFile.ToString() +
									" " + sDisplayPropertiesSet + " " + iSirinaDispleja.ToString() + "x" +
									iVisinaDispleja.ToString() + ". " + sDoYouWantToAdjustResolution,
									sAdjustResolution, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
							{
								// Refusing the new resolution fails the whole load, so nothing
								// from a file built for another size is imported.
								result = false;
								bOpenFile = false;
							}
							else
							{
								//ucitavanje nove rezolucije iz projektnog fajla
								iBrojacListi = 0;
								// Timeline and sequencer counters are reset together with the
								// panels below, so the next items added start numbering from zero.
								iBrojacSekvencerListi = 0;
								this.iBrojac = 0;
								// Pages are disposed from the last one down to index 1, so the
								// indexes still to be visited stay valid and the first page is
								// kept.
								for (int i = tabControlTimeline.TabPages.Count - 1; i > 0; i--)
								{
									tabControlTimeline.TabPages[i].Dispose();
								}
								// The cast expects the first control on the first page to be a
								// FlowLayoutPanel, and it throws if that control is of another
								// type.
								var flpPrvaStrana = (FlowLayoutPanel)tabControlTimeline.TabPages[0].Controls[0];
								flpPrvaStrana.Controls.Clear();
								flpFonts.Controls.Clear();
								// The sequencer tabs are cleared only in sequencer mode, in the
								// same last-to-first order.
								if (bSekvencerMod)
								{
									for (int i = tabControlSekvencer.TabPages.Count - 1; i > 0; i--)
									{
										tabControlSekvencer.TabPages[i].Dispose();
									}
									flpPrvaStrana = (FlowLayoutPanel)tabControlSekvencer.TabPages[0].Controls[0];
									flpPrvaStrana.Controls.Clear();
									flpSekvencerVremenskaLinija.Controls.Clear();
								}
								flpDisplejVremenskaLinija.Controls.Clear();
								// The file's resolution is adopted and saved to settings before
								// OsveziZaNovuRezoluciju runs. The image and wipe decoding below
								// sizes its buffers from these same fields.
								iSirinaDispleja = widthStoredFile;
								iVisinaDispleja = heightStoredFile;
								Properties.Settings.Default.SirinaDispleja = iSirinaDispleja;
								Properties.Settings.Default.VisinaDispleja = iVisinaDispleja;
								Properties.Settings.Default.Save();
								OsveziZaNovuRezoluciju();
								// From here on the current timeline has been emptied. A later
								// parse failure does not restore it.
								bOpenFile = true;
							}
						}
						else
						{
							// When the resolution matches, the same reset runs without changing
							// the display settings, so opening any valid file clears the existing
							// timeline.
							iBrojacListi = 0;
							iBrojacSekvencerListi = 0;
							this.iBrojac = 0;
							for (int i = tabControlTimeline.TabPages.Count - 1; i > 0; i--)
							{
								tabControlTimeline.TabPages[i].Dispose();
							}
							var flpPrvaStrana = (FlowLayoutPanel)tabControlTimeline.TabPages[0].Controls[0];
							flpPrvaStrana.Controls.Clear();
							flpFonts.Controls.Clear();
							if (bSekvencerMod)
							{
								for (int i = tabControlSekvencer.TabPages.Count - 1; i > 0; i--)
								{
									tabControlSekvencer.TabPages[i].Dispose();
								}
								flpPrvaStrana = (FlowLayoutPanel)tabControlSekvencer.TabPages[0].Controls[0];
								flpPrvaStrana.Controls.Clear();
								flpSekvencerVremenskaLinija.Controls.Clear();
							}
							flpDisplejVremenskaLinija.Controls.Clear();
							bOpenFile = true;
						}

						if (result)
						{
							// The next seven bytes are either a "TYPE" block or, in the layout
							// without a type, the "FONTS" block itself.
							if (fajl.Length > (lengthOfHeader + 7))
							{
								var buffIsITDisplayStudioFile1 = new byte[7];
								fajl.Read(buffIsITDisplayStudioFile1, 0, buffIsITDisplayStudioFile1.Length);
								lengthOfHeader += 7;
								// Five characters are decoded because "FONTS" is five long. For a
								// type block the fifth character is the first type byte, which is
								// why only the first four are tested here.
								string IsItDDS1 = defaultEnkoding.GetString(buffIsITDisplayStudioFile1, 0, 5);
								if (IsItDDS1.Substring(0,4) == "TYPE")
								{
									// If bytes 4 to 6 match none of the three triples below, BW is
									// kept as the default.
									TipDispleja tip = TipDispleja.BW;
									// The triples 1,0,1 and 8,0,1 and 24,0,3 select BW, Grayscale
									// and RGB respectively.
									if (buffIsITDisplayStudioFile1[4] == 1 && buffIsITDisplayStudioFile1[5] == 0 && buffIsITDisplayStudioFile1[6] == 1)
										tip = TipDispleja.BW;
									if (buffIsITDisplayStudioFile1[4] == 8 && buffIsITDisplayStudioFile1[5] == 0 && buffIsITDisplayStudioFile1[6] == 1)
										tip = TipDispleja.Grayscale;
									if (buffIsITDisplayStudioFile1[4] == 24 && buffIsITDisplayStudioFile1[5] == 0 && buffIsITDisplayStudioFile1[6] == 3)
										tip = TipDispleja.RGB;


									// A change of display type is saved and the display is
									// refreshed. The image, wipe and animation decoders below
									// branch on tipdispleja.
									if (tip != tipdispleja)
									{
										tipdispleja = tip;
										Properties.Settings.Default.TipDispleja = tipdispleja.ToString();
										Properties.Settings.Default.Save();
										OsveziZaNovuRezoluciju();
									}

									// After a type block, a seven-byte "FONTS" block must follow;
									// any other marker fails the load at the else below.
									buffIsITDisplayStudioFile1 = new byte[7];
									fajl.Read(buffIsITDisplayStudioFile1, 0, buffIsITDisplayStudioFile1.Length);
									lengthOfHeader += 7;
									IsItDDS1 = defaultEnkoding.GetString(buffIsITDisplayStudioFile1, 0, 5);

									if (IsItDDS1 == "FONTS")
									{


										// The font count is a two-byte big-endian value, from 0 to
										// 65535. At zero the font arrays stay null and the font
										// stages are skipped.
										var iBrojac = buffIsITDisplayStudioFile1[5] * 256 + buffIsITDisplayStudioFile1[6];
										if (iBrojac > 0)
										{

											PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sLoadingFonts);
											PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
											PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, iBrojac);

											sFontName = new string[iBrojac];
											bFonts = new byte[iBrojac][];
											iNumberOfRows = new int[iBrojac];

											// Each font entry is laid out as one name-length byte
											// n, then n name bytes, a four-byte big-endian data
											// size, a two-byte row count, and then the data.
											for (int i = 0; i < iBrojac; i++)
											{
												var temp1 = new byte[1];
												fajl.Read(temp1, 0, 1);
												lengthOfHeader++;
												var temp1a = temp1[0];

												// The strict greater-than test requires at least one
												// byte beyond the fixed part of the entry. A
												// truncated entry fails the load instead of reading
												// past the end.
												if (fajl.Length > lengthOfHeader + temp1a + 4 + 2)
												{
													var temp = new byte[temp1a + 4 + 2];

													fajl.Read(temp, 0, temp.Length);
													lengthOfHeader += temp1a + 4 + 2;

													// The name is validated before it is used in any
													// path; a name with a path separator or a bare dot
													// segment fails the load.
													sFontName[i] = defaultEnkoding.GetString(temp, 0, temp1a);
													if (!JeIspravnoImeFajla(sFontName[i]))
													{
														result = false;
														break;
													}
													// Big-endian size; the bytes 00 00 01 00 give a
													// 256-byte font body.
													var temp2 = temp[temp1a] * 256 * 256 * 256 + temp[temp1a + 1] * 256 * 256 + temp[temp1a + 2] * 256 + temp[temp1a + 3];
													iNumberOfRows[i] = temp[temp1a + 4] * 256 + temp[temp1a + 5];

													// The body must also leave at least one byte after
													// it, otherwise the load fails.
													if (fajl.Length > lengthOfHeader + temp2)
													{
														bFonts[i] = new byte[temp2];
														fajl.Read(bFonts[i], 0, temp2);
														lengthOfHeader += temp2;
													}
													else
													{
														result = false;
														break;
													}
												}
												else
												{
													result = false;
													break;
												}
												PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
											}
										}
									}
									else
									{
										result = false;
									}

								}
								else if (IsItDDS1 == "FONTS")
								{
									// A container with no type block is treated as BW, and the
									// stored type is switched to BW if it differs.
									TipDispleja tip = TipDispleja.BW;

									if (tip != tipdispleja)
									{
										tipdispleja = tip;
										Properties.Settings.Default.TipDispleja = tipdispleja.ToString();
										Properties.Settings.Default.Save();
										OsveziZaNovuRezoluciju();
									}

									// From here the fonts are parsed exactly as in the branch
									// after a type block: a two-byte count, then entries of name
									// length, name, size, rows and data.
									var iBrojac = buffIsITDisplayStudioFile1[5] * 256 + buffIsITDisplayStudioFile1[6];
									if (iBrojac > 0)
									{

										PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sLoadingFonts);
										PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
										PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, iBrojac);

										sFontName = new string[iBrojac];
										bFonts = new byte[iBrojac][];
										iNumberOfRows = new int[iBrojac];

										for (int i = 0; i < iBrojac; i++)
										{
											var temp1 = new byte[1];
											fajl.Read(temp1, 0, 1);
											lengthOfHeader++;
											var temp1a = temp1[0];

											if (fajl.Length > lengthOfHeader + temp1a + 4 + 2)
											{
												var temp = new byte[temp1a + 4 + 2];

												fajl.Read(temp, 0, temp.Length);
												lengthOfHeader += temp1a + 4 + 2;

												sFontName[i] = defaultEnkoding.GetString(temp, 0, temp1a);
												if (!JeIspravnoImeFajla(sFontName[i]))
												{
													result = false;
													break;
												}
												var temp2 = temp[temp1a] * 256 * 256 * 256 + temp[temp1a + 1] * 256 * 256 + temp[temp1a + 2] * 256 + temp[temp1a + 3];
												iNumberOfRows[i] = temp[temp1a + 4] * 256 + temp[temp1a + 5];

												if (fajl.Length > lengthOfHeader + temp2)
												{
													bFonts[i] = new byte[temp2];
													fajl.Read(bFonts[i], 0, temp2);
													lengthOfHeader += temp2;
												}
												else
												{
													result = false;
													break;
												}
											}
											else
											{
												result = false;
												break;
											}
											PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
										}
									}
								}
								else
								{
									// The block is neither "TYPE" nor "FONTS", so the file is
									// rejected.
									result = false;
								}
							}
							else
							{
								// The file ends before the type or fonts block.
								result = false;
							}
						}
					}
					else
					{
						// The file ends before the resolution bytes.
						result = false;
					}


				// The images block is optional. If the file does not extend more than eight bytes
				// further, the section is skipped without failing; if it is present, its marker
				// must read "IMAGES".
				if (result && fajl.Length > lengthOfHeader + 8)
				{

					var buffIsITDisplayStudio = new byte[8];
					fajl.Read(buffIsITDisplayStudio, 0, buffIsITDisplayStudio.Length);
					lengthOfHeader += 8;
					string IsItImages = defaultEnkoding.GetString(buffIsITDisplayStudio, 0, 6);
					if (IsItImages == "IMAGES")
					{

						// The two bytes after the six-letter marker hold the big-endian image
						// count.
						var iBrojac = buffIsITDisplayStudio[6] * 256 + buffIsITDisplayStudio[7];

						if (iBrojac > 0)
						{

							PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sLoadingImages);
							PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
							PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, iBrojac);

							sImageName = new string[iBrojac];
							bImages = new byte[iBrojac][];
							iNumberOfFramesImages = new int[iBrojac];

							// Image entries use the same layout as fonts, with a frame count in
							// place of the row count.
							for (int i = 0; i < iBrojac; i++)
							{
								var temp1 = new byte[1];
								fajl.Read(temp1, 0, 1);
								lengthOfHeader++;
								var temp1a = temp1[0];

								if (fajl.Length > lengthOfHeader + temp1a + 4 + 2)
								{
									var temp = new byte[temp1a + 4 + 2];

									fajl.Read(temp, 0, temp.Length);
									lengthOfHeader += temp1a + 4 + 2;

									sImageName[i] = defaultEnkoding.GetString(temp, 0, temp1a);
									if (!JeIspravnoImeFajla(sImageName[i]))
									{
										result = false;
										break;
									}
									// Example: a name-length byte of 8 places the size at
									// temp[8..11] and the frame count at temp[12..13].
									var temp2 = temp[temp1a] * 256 * 256 * 256 + temp[temp1a + 1] * 256 * 256 + temp[temp1a + 2] * 256 + temp[temp1a + 3];
									iNumberOfFramesImages[i] = temp[temp1a + 4] * 256 + temp[temp1a + 5];

									if (fajl.Length > lengthOfHeader + temp2)
									{
										bImages[i] = new byte[temp2];
										fajl.Read(bImages[i], 0, temp2);
										lengthOfHeader += temp2;
									}
									else
									{
										result = false;
										break;
									}
								}
								else
								{
									result = false;
									break;
								}
								PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
							}
						}
					}
					else
					{
						result = false;

					}
				}

				// The wipes block is optional in the same way: five marker letters followed by a
				// two-byte count.
				if (result && fajl.Length > lengthOfHeader + 7)
				{

					var buffIsITDisplayStudio = new byte[7];
					fajl.Read(buffIsITDisplayStudio, 0, buffIsITDisplayStudio.Length);
					lengthOfHeader += 7;
					string IsItWipes = defaultEnkoding.GetString(buffIsITDisplayStudio, 0, 5);
					if (IsItWipes == "WIPES")
					{

						var iBrojac = buffIsITDisplayStudio[5] * 256 + buffIsITDisplayStudio[6];

						if (iBrojac > 0)
						{

							PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sLoadingWipes);
							PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
							PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, iBrojac);

							sWipeName = new string[iBrojac];
							bWipes = new byte[iBrojac][];
							iNumberOfFramesWipes = new int[iBrojac];
							iWipeTypes = new int[iBrojac];

							for (int i = 0; i < iBrojac; i++)
							{
								var temp1 = new byte[1];
								fajl.Read(temp1, 0, 1);
								lengthOfHeader++;
								var temp1a = temp1[0];

								// Wipe entries hold eight fixed bytes after the name, with the
								// two-byte frame count coming before the four-byte size, unlike
								// images.
								if (fajl.Length > lengthOfHeader + temp1a + 2 + 4 + 2)
								{
									var temp = new byte[temp1a + 2 + 4 + 2];

									fajl.Read(temp, 0, temp.Length);
									lengthOfHeader += temp1a + 2 + 4 + 2;

									sWipeName[i] = defaultEnkoding.GetString(temp, 0, temp1a);
									if (!JeIspravnoImeFajla(sWipeName[i]))
									{
										result = false;
										break;
									}
									// With n = 5, the frames come from temp[5..6], the size from
									// temp[7..10] and the wipe type from temp[11..12].
									iNumberOfFramesWipes[i] = temp[temp1a] * 256 + temp[temp1a + 1];
									var temp2 = temp[temp1a + 2] * 256 * 256 * 256 + temp[temp1a + 3] * 256 * 256  + temp[temp1a + 4] * 256 + temp[temp1a + 5];
									iWipeTypes[i] = temp[temp1a + 6] * 256 + temp[temp1a + 7];

									if (fajl.Length > lengthOfHeader + temp2)
									{
										bWipes[i] = new byte[temp2];
										fajl.Read(bWipes[i], 0, temp2);
										lengthOfHeader += temp2;
									}
									else
									{
										result = false;
										break;
									}
								}
								else
								{
									result = false;
									break;
								}
								PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
							}
						}
					}
					else
					{
						result = false;

					}
				}

				// The animations block is optional: ten marker letters and a two-byte count,
				// twelve bytes in total.
				if (result && fajl.Length > lengthOfHeader + 12)
				{

					var buffIsITDisplayStudio = new byte[12];
					fajl.Read(buffIsITDisplayStudio, 0, buffIsITDisplayStudio.Length);
					lengthOfHeader += 12;
					string IsItAnimations = defaultEnkoding.GetString(buffIsITDisplayStudio, 0, 10);
					if (IsItAnimations == "ANIMATIONS")
					{

						var iBrojac = buffIsITDisplayStudio[10] * 256 + buffIsITDisplayStudio[11];

						if (iBrojac > 0)
						{

							PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sLoadingAnimations);
							PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
							PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, iBrojac);

							sAnimationName = new string[iBrojac];
							bAnimations = new byte[iBrojac][];
							iNumberOfFramesAnimations = new int[iBrojac];
							iAnimationSpeed = new int[iBrojac];

							for (int i = 0; i < iBrojac; i++)
							{
								var temp1 = new byte[1];
								fajl.Read(temp1, 0, 1);
								lengthOfHeader++;
								var temp1a = temp1[0];

								// Animation entries follow the wipe layout, with the last two
								// bytes holding the speed instead of the type.
								if (fajl.Length > lengthOfHeader + temp1a + 2 + 4 + 2)
								{
									var temp = new byte[temp1a + 2 + 4 + 2];

									fajl.Read(temp, 0, temp.Length);
									lengthOfHeader += temp1a + 2 + 4 + 2;

									sAnimationName[i] = defaultEnkoding.GetString(temp, 0, temp1a);
									if (!JeIspravnoImeFajla(sAnimationName[i]))
									{
										result = false;
										break;
									}
									iNumberOfFramesAnimations[i] = temp[temp1a] * 256 + temp[temp1a + 1];
									var temp2 = temp[temp1a + 2] * 256 * 256 * 256 + temp[temp1a + 3] * 256 * 256 + temp[temp1a + 4] * 256 + temp[temp1a + 5];
									iAnimationSpeed[i] = temp[temp1a + 6] * 256 + temp[temp1a + 7];

									if (fajl.Length > lengthOfHeader + temp2)
									{
										bAnimations[i] = new byte[temp2];
										fajl.Read(bAnimations[i], 0, temp2);
										lengthOfHeader += temp2;
									}
									else
									{
										result = false;
										break;
									}
								}
								else
								{
									result = false;
									break;
								}
								PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
							}
						}
					}
					else
					{
						result = false;

					}
				}
                    }
				}
				else
				{
					// The magic text did not match.
					result = false;
				}
			}
			else
			{
				// The file is too short to hold even the version header.
				result = false;
			}

			if (result)
			{
				// When wide fonts are disabled, the first byte of each font body must be 0 to 8 or
				// exactly 128. A value of 12 or 200 fails the load.
				if (bWideFonts == false)
				{
					if (bFonts != null)
					{
						for (int i = 0; i < bFonts.Length; i++)
						{
							if ((bFonts[i][0] > 8 & bFonts[i][0] < 128) | bFonts[i][0] > 128)
							{
                                result = false;
							}
						}
					}
				}

				// This can only trigger through the font check above, since the whole block runs
				// only when the sections parsed successfully.
				if (!result)
				{
					MessageBox.Show((IWin32Window)new Form()
					{
						TopMost = true
					}, sWideFontsNotSupported, sError,
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}

			if (result)
			{
				// The loop body runs once. It skips a seven-byte block and requires more data to
				// follow it, otherwise the load fails.
				for (int i = 0; i < 1; i++)
				{
					if (fajl.Length <= lengthOfHeader + 7)
					{
						result = false;
						break;
					}
					else
					{
						lengthOfHeader += 7;
						var temp = new byte[7];
						fajl.Read(temp, 0, temp.Length);
					}
				}
			}

            if (result)
            {
                // Every remaining byte is copied to Ini.temp beside the executable, and
                // FileMode.Create replaces any earlier copy. The rename helpers below rewrite
                // names inside this file.
                var size = fajl.Length - lengthOfHeader;
                byte[] baNewList = new byte[size];
                fajl.Read(baNewList, 0, baNewList.Length);
                // The source stream is closed here. The second Close at the end of the method is
                // harmless, since closing a closed stream does nothing.
                fajl.Close();
                FileStream fajl2 = new FileStream(Path.GetDirectoryName(Application.ExecutablePath) + @"\Ini.temp",
                    FileMode.Create);

                fajl2.Write(baNewList, 0, baNewList.Length);
                fajl2.Close();
            }
            else
            {
                fajl.Close();
            }

			if (result)
			{
				//OdradiFontove
				if (sFontName != null)
				{
				    // Each flag marks whether that font is still to be written into the library by
				    // the add loop further down.
				    var bBrojInstaliranihFontova = new bool[sFontName.Length];
				    for (int i = 0; i < bBrojInstaliranihFontova.Length; i++)
				    {
				        bBrojInstaliranihFontova[i] = false;
				    }

                    // If there is no library font list, the else branch marks every font for
                    // adding.
                    if (fajloviFontovi != null)
					{
						if (fajloviFontovi == null)
							fajloviFontovi = new FileInfo[0];
						// Every library font file is opened once, up front. The comparisons read
						// from each stream's current position, and all the streams are closed
						// after the loop.
						var fajlStreamR = new FileStream[fajloviFontovi.Length];
						for (int j = 0; j < fajloviFontovi.Length; j++)
						{
							fajlStreamR[j] = new FileStream(fajloviFontovi[j].FullName, FileMode.Open, FileAccess.Read);

						}

						PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sCompairingFonts);
						PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
						PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sFontName.Length);

						for (int i = 0; i < sFontName.Length; i++)
						{
							if (fajloviFontovi.Length > 0)
							{
								for (int j = 0; j < fajloviFontovi.Length; j++)
								{
									// Library file names carry a three-character prefix, so
									// "004Arial.fnt" is compared as "Arial.fnt".
									if (sFontName[i] == fajloviFontovi[j].Name.Substring(3))
									{
									    bBrojInstaliranihFontova[i] = false;
                                        var isTrue = true;
										// Two fonts count as identical only when their lengths and
										// every byte match.
										if (bFonts[i].Length == fajlStreamR[j].Length)
										{
											var buffFonts = new byte[fajlStreamR[j].Length];
											fajlStreamR[j].Read(buffFonts, 0, buffFonts.Length);
											for (int k = 0; k < buffFonts.Length; k++)
											{
												if (bFonts[i][k] != buffFonts[k])
												{
													isTrue = false;
													break;
												}
											}
										}
										else
											isTrue = false;
										// An identical font leaves the flag false, so it is not
										// written again.
										if (isTrue == true)
											break;
										// The names match but the contents differ, so the user
										// chooses between overwriting the library copy and keeping
										// both.
										var dlgResult = MessageBox.Show((IWin32Window)new Form() { TopMost = true }, sOverwriteFontinLibraryText, sOverwriteFontinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
										if (dlgResult == DialogResult.Yes)
										{
											bBrojInstaliranihFontova[i] = false;
											fajlStreamR[j].Close();
											// Overwriting deletes the library file and writes the
											// new body under the prefix built from index j. The
											// flag stays false, so the add loop skips this font.
											File.Delete(fajloviFontovi[j].FullName);
											var str = j.ToString().PadLeft(3, '0');

											var fontFile = new FileStream(sPutanjaFontovi + str + sFontName[i], FileMode.Create);
											fontFile.Write(bFonts[i], 0, bFonts[i].Length);
											fontFile.Close();

											//postojeci font mesto novog
											break;
										}
										else if (dlgResult == DialogResult.No)
										{

											//dodaj novi font
											int ItterationNr = 2;
											// ItterationNr is raised while
											// ProveraMedijasaDuplimImenom returns true. The number
											// is inserted before the last dot, so "Arial.fnt" with
											// 3 becomes "Arial(3).fnt"; the name must contain a
											// dot for this to work.
											while (ProveraMedijasaDuplimImenom(fajloviFontovi, sFontName[i], ItterationNr))
											{
												ItterationNr++;
											}
											var sNewName = sFontName[i].Substring(0, sFontName[i].LastIndexOf(".")) + "(" + ItterationNr + ")" +
														sFontName[i].Substring(sFontName[i].LastIndexOf("."));

											// Ini.temp is updated so that its references point to
											// the renamed font before the stored name changes.
											IzmeniImeFontauINI(Path.GetDirectoryName(Application.ExecutablePath) + @"\Ini.temp", sNewName, sFontName[i]);
											sFontName[i] = sNewName;

											bBrojInstaliranihFontova[i] = true;
											break;
										}
										//postoji izmeni naziv fajla u Ini
									}
                                    // This runs for every library entry that does not match by
                                    // name. The flag therefore ends true unless a name match broke
                                    // out of the loop. Example: with a library of [X, Arial] and
                                    // an identical Arial, index 0 sets true, then index 1 resets
                                    // it to false and breaks.
                                    bBrojInstaliranihFontova[i] = true;

								}
							}
							else
							{
                                // An empty library list means every font is new.
                                bBrojInstaliranihFontova[i] = true;

                            }

							PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
						}
						for (int i = 0; i < fajloviFontovi.Length; i++)
						{
							fajlStreamR[i].Close();
						}
					}
					else
					{
					    for (int i = 0; i < bBrojInstaliranihFontova.Length; i++)
					    {
					        bBrojInstaliranihFontova[i] = true;
					    }
                    }
					//DODAJ FONTOVE
					PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sAddingFonts);
					PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
					PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sFontName.Length);

					for (int i = 0; i < bBrojInstaliranihFontova.Length; i++)
					{
						if (bBrojInstaliranihFontova[i])
						{
							// Each added font gets a prefix of the running count minus one.
							// Example: iBrojFontova 5 becomes 6, and the font is written as "005"
							// followed by its name.
							sPutanjaFontovi = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\Fonts\";
							var imeFonta = sFontName[i];
							iBrojFontova++;
							Int32 i1 = iBrojFontova - 1;
							string str = i1.ToString();
							str = str.PadLeft(3, '0');

							var fontFile = new FileStream(sPutanjaFontovi + str + sFontName[i], FileMode.Create);
							fontFile.Write(bFonts[i], 0, bFonts[i].Length);
							fontFile.Close();
							PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
						}
					}


				}

				// Images are first decompressed into BMP files in the Images folder, then compared
				// with the library, then renamed with a prefix or deleted.
				if (sImageName != null)
				{
					PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sDecompressingImages);
					PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
					PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sImageName.Length);

					//DEKOMPRESUJ IZ BAJTOVA, UPISI U FAJL Y ČEP
					for (int i = 0; i < bImages.Length; i++)
					{
						// Images are decompressed as a single frame.
						var decompressed = DekompresujNizBajtova(bImages[i], 1);
						System.Drawing.Bitmap slika = new Bitmap(iSirinaDispleja, iVisinaDispleja, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

						if (tipdispleja == TipDispleja.BW)
						{
							// The BW buffer holds width times height over 8 bytes; 128 by 32 needs
							// 512.
							bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja / 8];

							// DecompressedFrame fills bLastFrame and returns the bitmap that is
							// saved. copyToBpp then converts it to one bit per pixel before saving
							// it as BMP.
							slika = DecompressedFrame(decompressed, bLastFrame, slika);
							ConvertToBpp pixelFormatConvertor = new ConvertToBpp();
							var slika8bpp = (pixelFormatConvertor.copyToBpp(slika, 1));
							slika8bpp.Save(sPutanja + @"\Images\" + sImageName[i], System.Drawing.Imaging.ImageFormat.Bmp);
							slika.Dispose();
							slika8bpp.Dispose();
						}
						else if (tipdispleja == TipDispleja.Grayscale)
						{
							// Grayscale uses one byte per pixel and is converted to 8 bits per
							// pixel.
							bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja];
							slika = DecompressedFrameGrayscale(decompressed, bLastFrame, slika);
							ConvertToBpp pixelFormatConvertor = new ConvertToBpp();
							var slika8bpp = (pixelFormatConvertor.copyToBpp(slika, 8));
							slika8bpp.Save(sPutanja + @"\Images\" + sImageName[i], System.Drawing.Imaging.ImageFormat.Bmp);
							slika.Dispose();
							slika8bpp.Dispose();
						}
						else if (tipdispleja == TipDispleja.RGB)
						{
							// RGB uses three bytes per pixel and is saved from the 24-bit bitmap
							// directly.
							bLastFrame = new byte[iVisinaDispleja * iSirinaDispleja * 3];
							slika = DecompressedFrameRGB(decompressed, bLastFrame, slika);
							slika.Save(sPutanja + @"\Images\" + sImageName[i], System.Drawing.Imaging.ImageFormat.Bmp);
							slika.Dispose();
						}

						PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
					}

					//PORUKA DA UPOREDJUJE SLIKE

					var bBrojkaFajlova = new bool[sImageName.Length];
					// Each flag marks whether that extracted image is to be given a library
					// prefix; a false flag means the unprefixed file is deleted afterwards.
					for (int i = 0; i < bBrojkaFajlova.Length; i++)
						bBrojkaFajlova[i] = false;
					// A null library list is treated as empty, so every image is then marked for
					// adding.
					if (fajloviSlike == null)
						fajloviSlike = new FileInfo[0];
					var fajlStreamR = new FileStream[fajloviSlike.Length];
					for (int j = 0; j < fajloviSlike.Length; j++)
					{
						fajlStreamR[j] = new FileStream(fajloviSlike[j].FullName, FileMode.Open, FileAccess.Read);

					}

					PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sCompairingImages);
					PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
					PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sImageName.Length);

					for (int i = 0; i < sImageName.Length; i++)
					{
						// The freshly extracted file is reopened so that it can be compared byte
						// for byte with the library copy.
						var fajlStreamRead = new FileStream(sPutanja + @"\Images\" + sImageName[i], FileMode.Open, FileAccess.Read);
						if (fajloviSlike.Length > 0)
						{
							for (int j = 0; j < fajloviSlike.Length; j++)
							{
								if (sImageName[i] == fajloviSlike[j].Name.Substring(3))
								{
									bBrojkaFajlova[i] = false;
									var isTrue = true;
									// The extracted file and the library file must have the same
									// length and identical bytes to be treated as the same image.
									if (fajlStreamRead.Length == fajlStreamR[j].Length)
									{
										var buffImages = new byte[fajlStreamR[j].Length];
										fajlStreamR[j].Read(buffImages, 0, buffImages.Length);
										var buffImagesMe = new byte[fajlStreamR[j].Length];
										fajlStreamRead.Read(buffImagesMe, 0, buffImagesMe.Length);
										for (int k = 0; k < buffImages.Length; k++)
										{
											if (buffImagesMe[k] != buffImages[k])
											{
												isTrue = false;
												break;
											}
										}
									}
									else
										isTrue = false;
									// An identical image keeps the flag false, and its extracted
									// copy is deleted in the add loop.
									if (isTrue == true)
										break;

                                    var dlgResult = MessageBox.Show((IWin32Window)new Form() { TopMost = true }, sOverwriteImageinLibraryText, sOverwriteImageinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
									if (dlgResult == DialogResult.Yes)
									{
										bBrojkaFajlova[i] = false;
										fajlStreamR[j].Close();
										// Overwriting deletes the library file and renames the
										// extracted one with the prefix from index j. In the add
										// loop, File.Delete then targets the unprefixed name that
										// no longer exists, which it ignores.
										File.Delete(fajloviSlike[j].FullName);
										string str = j.ToString().PadLeft(3, '0');
										fajlStreamRead.Close();
										FileRename(sPutanja + @"\Images\" + sImageName[i], sPutanja + @"\Images\" + str + sImageName[i]);
										break;
									}
									else if (dlgResult == DialogResult.No)
									{
										int ItterationNr = 2;
										// Keeping both renames the image in Ini.temp under the
										// "Slika" entry and on disk, then marks it for adding
										// under the new name.
										while (ProveraMedijasaDuplimImenom(fajloviSlike, sImageName[i], ItterationNr))
										{
											ItterationNr++;
										}
										var sNewName = sImageName[i].Substring(0, sImageName[i].LastIndexOf(".")) + "(" + ItterationNr + ")" +
													sImageName[i].Substring(sImageName[i].LastIndexOf("."));
										IzmeniImeMedijauINI(Path.GetDirectoryName(Application.ExecutablePath) + @"\Ini.temp", "Slika", sNewName, sImageName[i]);
										fajlStreamRead.Close();
										FileRename(sPutanja + @"\Images\" + sImageName[i], sPutanja + @"\Images\" + sNewName);
										sImageName[i] = sNewName;
										bBrojkaFajlova[i] = true;
										break;
									}

									//postoji izmeni naziv fajla u Ini
								}
								// As with fonts, every non-matching library entry sets the flag,
								// so the final value comes from whichever entry was inspected
								// last.
								bBrojkaFajlova[i] = true;
							}
						}
						else
						{
							bBrojkaFajlova[i] = true;

						}
						// The stream may already have been closed in an overwrite or rename
						// branch, so this second close is wrapped.
						try
						{

							fajlStreamRead.Close();
						}
						catch { }
						PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
					}
					for (int i = 0; i < fajloviSlike.Length; i++)
					{
						fajlStreamR[i].Close();
					}

					//DODAJ SLIKE

					PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sAddingImages);
					PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
					PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sImageName.Length);

					// Marked images are renamed with a prefix of the running image count minus
					// one; the others are removed from the folder.
					for (int i = 0; i < bBrojkaFajlova.Length; i++)
					{

						if (bBrojkaFajlova[i])
						{
							var imeSlike = sImageName[i];
							var putanjaStare = sPutanja + @"\Images\";
							var putanja = putanjaStare + imeSlike;
							var temp1d = putanja;
							iBrojSlika++;
							Int32 i1 = iBrojSlika - 1;
							string str = i1.ToString();
							str = str.PadLeft(3, '0');
							FileRename(temp1d, putanjaStare + str + imeSlike);
						}
						else
						{
							File.Delete(sPutanja + @"\Images\" + sImageName[i]);

						}
						PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
					}


				}


				// Wipes are decompressed frame by frame into padded rows, written raw to the Wipes
				// folder, and then compared and added as images are.
				if (sWipeName != null)
				{
					PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sDecompressingWipes);
					PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
					PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sWipeName.Length);

					for (int i = 0; i < bWipes.Length; i++)
					{
						// Decompression is given the stored frame count.
						byte[] decompressed = DekompresujNizBajtova(bWipes[i], iNumberOfFramesWipes[i]);

						int frameIndex = 0;
						int framesIndex = 0;
						int frameLength = 0;
						// frameLength is the number of bytes in one row: width over 8 for BW,
						// width for Grayscale and three times the width for RGB.
						if (tipdispleja == TipDispleja.BW)
						{
							frameLength = iSirinaDispleja / 8;
						}
						else if (tipdispleja == TipDispleja.Grayscale)
						{
							frameLength = iSirinaDispleja;
						}
						else if (tipdispleja == TipDispleja.RGB)
						{
							frameLength = iSirinaDispleja * 3;
						}
						// Rows are padded up to a multiple of four bytes. Example: BW at width 50
						// gives 6 bytes, and 6 mod 4 is 2, so 2 padding bytes make an 8-byte row.
						int lengthModulo4 = frameLength % 4;
						int fillToModulo4 = 0;
						if (lengthModulo4 > 0)
						{
							fillToModulo4 = 4 - frameLength % 4;
						}

						// bLastFrame holds one padded frame. It is allocated once per wipe and is
						// not cleared between frames, so each call receives it as the previous
						// frame left it.
						bLastFrame = new byte[iVisinaDispleja * (frameLength + fillToModulo4)];
						// The output buffer holds every padded frame back to back.
						byte[] decompressedShared = new byte[bLastFrame.Length * iNumberOfFramesWipes[i]];

						for (int j = 0; j < iNumberOfFramesWipes[i]; j++)
						{
							// Each frame consumes height times frameLength unpadded bytes from the
							// decompressed stream, starting at frameIndex.
							byte[] copedPart = IskopirajIzNiza(decompressed, frameIndex, iVisinaDispleja * frameLength);
							// The frame is unpacked into bLastFrame using the unpadded row length
							// and the padded stride.
							DecompressedFrame(copedPart, bLastFrame, frameLength, frameLength + fillToModulo4);
							// The padded frame is appended to the output buffer at the offset of
							// the frames already written.
							bLastFrame.CopyTo(decompressedShared, framesIndex);
							frameIndex += copedPart.Length;
							framesIndex += bLastFrame.Length;
						}

						// The output is raw padded frame data with no header, written under the
						// stored wipe name.
						var fileWipe = new FileStream(sPutanja + @"\Wipes\" + sWipeName[i], FileMode.Create);
						fileWipe.Write(decompressedShared, 0, decompressedShared.Length);
						fileWipe.Close();

						PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
					}

					var bBrojkaFajlova = new bool[sWipeName.Length];
					for (int i = 0; i < bBrojkaFajlova.Length; i++)
						bBrojkaFajlova[i] = false;
					// A null wipe library list is treated as empty, so every wipe is marked for
					// adding.
					if (fajloviPrelazi == null)
						fajloviPrelazi = new FileInfo[0];
					var fajlStreamR = new FileStream[fajloviPrelazi.Length];
					for (int j = 0; j < fajloviPrelazi.Length; j++)
					{
						fajlStreamR[j] = new FileStream(fajloviPrelazi[j].FullName, FileMode.Open, FileAccess.Read);

					}

					PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sCompairingWipes);
					PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
					PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sWipeName.Length);

					for (int i = 0; i < sWipeName.Length; i++)
					{
						var fajlStreamRead = new FileStream(sPutanja + @"\Wipes\" + sWipeName[i], FileMode.Open, FileAccess.Read);
						if (fajloviPrelazi.Length > 0)
						{
							for (int j = 0; j < fajloviPrelazi.Length; j++)
							{
								// Names are matched after the three-character prefix and the
								// contents are compared byte for byte, exactly as for images.
								if (sWipeName[i] == fajloviPrelazi[j].Name.Substring(3))
								{
									bBrojkaFajlova[i] = false;
									var isTrue = true;
									if (fajlStreamRead.Length == fajlStreamR[j].Length)
									{
										var buffWipes = new byte[fajlStreamR[j].Length];
										fajlStreamR[j].Read(buffWipes, 0, buffWipes.Length);
										var buffWipesMe = new byte[fajlStreamR[j].Length];
										fajlStreamRead.Read(buffWipesMe, 0, buffWipesMe.Length);
										for (int k = 0; k < buffWipes.Length; k++)
										{
											if (buffWipesMe[k] != buffWipes[k])
											{
												isTrue = false;
												break;
											}
										}
									}
									else
										isTrue = false;
									if (isTrue == true)
										break;

                                    var dlgResult = MessageBox.Show((IWin32Window)new Form() { TopMost = true }, sOverwriteWipeinLibraryText, sOverwriteWipeinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
									if (dlgResult == DialogResult.Yes)
									{
										bBrojkaFajlova[i] = false;
										fajlStreamR[j].Close();
										// Overwriting removes the library copy and gives the
										// extracted wipe the prefix from index j.
										File.Delete(fajloviPrelazi[j].FullName);
										string str = j.ToString().PadLeft(3, '0');
										fajlStreamRead.Close();
										FileRename(sPutanja + @"\Wipes\" + sWipeName[i], sPutanja + @"\Wipes\" + str + sWipeName[i]);
										break;
									}
									else if (dlgResult == DialogResult.No)
									{
										int ItterationNr = 2;
										while (ProveraMedijasaDuplimImenom(fajloviPrelazi, sWipeName[i], ItterationNr))
										{
											ItterationNr++;
										}
										var sNewName = sWipeName[i].Substring(0, sWipeName[i].LastIndexOf(".")) + "(" + ItterationNr + ")" +
													sWipeName[i].Substring(sWipeName[i].LastIndexOf("."));
										// Keeping both updates Ini.temp under the "Prelaz" entry
										// before the file on disk is renamed.
										IzmeniImeMedijauINI(Path.GetDirectoryName(Application.ExecutablePath) + @"\Ini.temp", "Prelaz", sNewName, sWipeName[i]);
										fajlStreamRead.Close();
										FileRename(sPutanja + @"\Wipes\" + sWipeName[i], sPutanja + @"\Wipes\" + sNewName);
										sWipeName[i] = sNewName;
										bBrojkaFajlova[i] = true;
										break;
									}

									//postoji izmeni naziv fajla u Ini
								}
								bBrojkaFajlova[i] = true;
							}
						}
						else
						{
							bBrojkaFajlova[i] = true;

						}
						try
						{

							fajlStreamRead.Close();
						}
						catch { }
						PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
					}
					for (int i = 0; i < fajloviPrelazi.Length; i++)
					{
						fajlStreamR[i].Close();
					}

					PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sAddingWipes);
					PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
					PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sWipeName.Length);

					// Marked wipes take their prefix from iBrojPrelaza minus one after it is
					// incremented; unmarked ones are deleted.
					for (int i = 0; i < bBrojkaFajlova.Length; i++)
					{

						if (bBrojkaFajlova[i])
						{
							var imeSlike = sWipeName[i];
							var putanjaStare = sPutanja + @"\Wipes\";
							var putanja = putanjaStare + imeSlike;
							var temp1d = putanja;
							iBrojPrelaza++;
							Int32 i1 = iBrojPrelaza - 1;
							string str = i1.ToString();
							str = str.PadLeft(3, '0');
							FileRename(temp1d, putanjaStare + str + imeSlike);
						}
						else
						{
							File.Delete(sPutanja + @"\Wipes\" + sWipeName[i]);

						}
						PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
					}
				}


                // Animations go through the same padded-frame decoding, comparison and prefix
                // steps as wipes, using the Animations folder.
                if (sAnimationName != null)
                {
                    PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sDecompressingAnimations);
                    PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
                    PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sAnimationName.Length);

                    for (int i = 0; i < bAnimations.Length; i++)
                    {
                        // Decompression uses the animation's stored frame count.
                        byte[] decompressed = DekompresujNizBajtova(bAnimations[i], iNumberOfFramesAnimations[i]);

                        int frameIndex = 0;
                        int framesIndex = 0;
                        int frameLength = 0;
                        if (tipdispleja == TipDispleja.BW)
                        {
                            frameLength = iSirinaDispleja / 8;
                        }
                        else if (tipdispleja == TipDispleja.Grayscale)
                        {
                            frameLength = iSirinaDispleja;
                        }
                        else if (tipdispleja == TipDispleja.RGB)
                        {
                            frameLength = iSirinaDispleja * 3;
                        }
                        int lengthModulo4 = frameLength % 4;
                        int fillToModulo4 = 0;
                        if (lengthModulo4 > 0)
                        {
                            fillToModulo4 = 4 - frameLength % 4;
                        }

                        // The padded frame buffer and output size are computed as for wipes.
                        // Example: RGB at width 100 gives 300-byte rows with no padding.
                        bLastFrame = new byte[iVisinaDispleja * (frameLength + fillToModulo4)];
                        byte[] decompressedShared = new byte[bLastFrame.Length * iNumberOfFramesAnimations[i]];

                        for (int j = 0; j < iNumberOfFramesAnimations[i]; j++)
                        {
                            byte[] copedPart = IskopirajIzNiza(decompressed, frameIndex, iVisinaDispleja * frameLength);
                            DecompressedFrame(copedPart, bLastFrame, frameLength, frameLength + fillToModulo4);
                            bLastFrame.CopyTo(decompressedShared, framesIndex);
                            frameIndex += copedPart.Length;
                            framesIndex += bLastFrame.Length;
                        }

                        // The padded frames are written raw under the stored animation name.
                        var fileWipe = new FileStream(sPutanja + @"\Animations\" + sAnimationName[i], FileMode.Create);
                        fileWipe.Write(decompressedShared, 0, decompressedShared.Length);
                        fileWipe.Close();
                        PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
                    }

                    var bBrojkaFajlova = new bool[sAnimationName.Length];
                    for (int i = 0; i < bBrojkaFajlova.Length; i++)
                        bBrojkaFajlova[i] = false;
                    // A null animation library list is treated as empty, so every animation is
                    // marked for adding.
                    if (fajloviAnimacije == null)
                        fajloviAnimacije = new FileInfo[0];
                    var fajlStreamR = new FileStream[fajloviAnimacije.Length];
                    for (int j = 0; j < fajloviAnimacije.Length; j++)
                    {
                        fajlStreamR[j] = new FileStream(fajloviAnimacije[j].FullName, FileMode.Open, FileAccess.Read);

                    }

                    PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sCompairingAnimations);
                    PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
                    PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sAnimationName.Length);

                    for (int i = 0; i < sAnimationName.Length; i++)
                    {
                        var fajlStreamRead = new FileStream(sPutanja + @"\Animations\" + sAnimationName[i], FileMode.Open, FileAccess.Read);
                        if (fajloviAnimacije.Length > 0)
                        {
                            for (int j = 0; j < fajloviAnimacije.Length; j++)
                            {
                                if (sAnimationName[i] == fajloviAnimacije[j].Name.Substring(3))
                                {
                                    bBrojkaFajlova[i] = false;
                                    var isTrue = true;
                                    if (fajlStreamRead.Length == fajlStreamR[j].Length)
                                    {
                                        var buffAnimations = new byte[fajlStreamR[j].Length];
                                        fajlStreamR[j].Read(buffAnimations, 0, buffAnimations.Length);
                                        var buffAnimationsMe = new byte[fajlStreamR[j].Length];
                                        fajlStreamRead.Read(buffAnimationsMe, 0, buffAnimationsMe.Length);
                                        for (int k = 0; k < buffAnimations.Length; k++)
                                        {
                                            if (buffAnimationsMe[k] != buffAnimations[k])
                                            {
                                                isTrue = false;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                        isTrue = false;
                                    if (isTrue == true)
                                        break;

                                    var dlgResult = MessageBox.Show((IWin32Window)new Form() { TopMost = true }, sOverwriteAnimationinLibraryText, sOverwriteAnimationinLibraryCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                    if (dlgResult == DialogResult.Yes)
                                    {
                                        bBrojkaFajlova[i] = false;
                                        fajlStreamR[j].Close();
                                        File.Delete(fajloviAnimacije[j].FullName);
                                        string str = j.ToString().PadLeft(3, '0');
                                        fajlStreamRead.Close();
                                        FileRename(sPutanja + @"\Animations\" + sAnimationName[i], sPutanja + @"\Animations\" + str + sAnimationName[i]);
                                        break;
                                    }
                                    else if (dlgResult == DialogResult.No)
                                    {
                                        int ItterationNr = 2;
                                        while (ProveraMedijasaDuplimImenom(fajloviAnimacije, sAnimationName[i], ItterationNr))
                                        {
                                            ItterationNr++;
                                        }
                                        var sNewName = sAnimationName[i].Substring(0, sAnimationName[i].LastIndexOf(".")) + "(" + ItterationNr + ")" +
                                                    sAnimationName[i].Substring(sAnimationName[i].LastIndexOf("."));

                                        // Keeping both renames the entry in Ini.temp under
                                        // "Animacija" and then renames the file on disk.
                                        IzmeniImeMedijauINI(Path.GetDirectoryName(Application.ExecutablePath) + @"\Ini.temp", "Animacija", sNewName, sAnimationName[i]);
                                        fajlStreamRead.Close();
                                        FileRename(sPutanja + @"\Animations\" + sAnimationName[i], sPutanja + @"\Animations\" + sNewName);
                                        sAnimationName[i] = sNewName;
                                        bBrojkaFajlova[i] = true;
                                        break;
                                    }

                                    //postoji izmeni naziv fajla u Ini
                                }
                                bBrojkaFajlova[i] = true;
                            }
                        }
                        else
                        {
                            bBrojkaFajlova[i] = true;

                        }
                        try
                        {

                            fajlStreamRead.Close();
                        }
                        catch { }
                        PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
                    }
                    for (int i = 0; i < fajloviAnimacije.Length; i++)
                    {
                        fajlStreamR[i].Close();
                    }

                    PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sAddingAnimations);
                    PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
                    PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, sAnimationName.Length);

                    for (int i = 0; i < bBrojkaFajlova.Length; i++)
                    {

                        if (bBrojkaFajlova[i])
                        {
                            var imeSlike = sAnimationName[i];
                            var putanjaStare = sPutanja + @"\Animations\";
                            var putanja = putanjaStare + imeSlike;
                            var temp1d = putanja;
                            // Marked animations are prefixed with iBrojAnimacija minus one after
                            // it is incremented.
                            iBrojAnimacija++;
                            Int32 i1 = iBrojAnimacija - 1;
                            string str = i1.ToString();
                            str = str.PadLeft(3, '0');
                            FileRename(temp1d, putanjaStare + str + imeSlike);
                        }
                        else
                        {
                            File.Delete(sPutanja + @"\Animations\" + sAnimationName[i]);

                        }
                        PromeniProgresbar(this.opensaveprojectprogress.pbProgress, i + 1);
                    }
                }
                // The library is rebuilt in nine steps, and the progress bar advances one step
                // after each call.
                PromeniLabelu(this.opensaveprojectprogress.labelStatus, this.sUpdatingLibrary);
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 0);
                PromeniProgresbarMaximum(this.opensaveprojectprogress.pbProgress, 9);

                //REFRESH BIBLIOTEKE
                UcitajBiblioteku();
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 1);
                // The visible library panel is emptied before the media lists are inserted again.
                flpLibrary.Controls.Clear();
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 2);
                UbaciSlikeuListu();
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 3);
                UbaciAnimacijeuListu();
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 4);
                UbaciUgradjenePrelazeuListu();
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 5);
                UbaciPrelazeuListu();
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 6);
                UbaciTekstPaneleuListu();
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 7);
                // Fonts are reloaded from disk before they are listed, so any fonts written above
                // appear.
                UcitajFontove();
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 8);
                UbaciFontoveuListu();
                PromeniProgresbar(this.opensaveprojectprogress.pbProgress, 9);
            }

			// This closes the stream on every path. On success it is already closed, and the
			// repeated call has no effect.
			fajl.Close();
			return result;

		}

		/// <summary>
		/// Accepts a name only if it is not null, contains no character from
		/// Path.GetInvalidFileNameChars and is neither "." nor "..". Since directory separators are
		/// in that set, an accepted name cannot add a folder to the paths built from it.
		/// </summary>
		private static bool JeIspravnoImeFajla(string ime)
		{
			return ime != null
				&& ime.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
				&& ime != "." && ime != "..";
		}

	}
}
