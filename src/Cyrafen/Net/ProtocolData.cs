/*
 * Packs a batch of InstructData records into a frame body and back. Outgoing, addInstructs then
 * convert(): write lays out [4-byte length counting itself][count byte][records], the result is
 * gzipped and XORed as the static flags allow, and it is wrapped as [4-byte value][flag
 * byte][4-byte payload length][payload]. Incoming, the static convert(byte[]) reads [flag][payload
 * length][payload], undoes the XOR and gzip by flag, splits the records by their own lengths,
 * checks the total and fills each record. GZIP and ENCRYPT are shared by every instance.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Cyrafen.Net
{
		public class ProtocolData
		{
				/// <summary>
				/// ENCRYPT applies only when GZIP is set, giving flag 0 for plain, 1 for gzip, and
				/// 2 for gzip then XOR.
				/// </summary>
				public static bool GZIP = true;
				//#注互端加密
				public static bool ENCRYPT = true;

				private int length;
				private byte instructCount;
				private List<byte[]> datas;
				public List<InstructData> instructs;

				public ProtocolData ()
				{
				}

				public int readHeader (byte[] data)
				{
						try {
								int index = 5; //跳过长度与设备与加密标识
								// Byte 4, after the batch length, holds the record count; the
								// returned 5 is where the first record starts.
								instructCount = data [4];
								datas  = new List<byte[]> ();
								return index;
						} catch (Exception e) {
								_l.addError (e.Message);
						}
						return 0;
				}

				public void addInstructs (InstructData instructData)
				{
						if (instructs == null) {
								instructs = new List<InstructData> ();
						}
						instructs.Add (instructData);
						// The count is one byte, so a batch holds at most 255 instructs.
						instructCount = (byte)instructs.Count;
				}

				public bool tranData ()
				{
						try {
								instructs = new List<InstructData> ();
								foreach (var item in datas) {
										InstructData _i = new InstructData ();
										// Each raw record becomes an InstructData; a record fill
										// cannot fully parse still yields an entry with the fields
										// it read.
										_i.fill (item);
										instructs.Add (_i);
								}
								return true;
						} catch (Exception e) {
								_l.addError (e.Message);
						}
						return false;
				}
			
				public bool write (MemoryStream data)
				{
						// length is 0 for a new instance, so this is a placeholder patched below.
						byte[] header = ByteUtil.convertByte (length);
						data.Write (header, 0, 4);
						data.WriteByte (instructCount);
						bool re = true;

						foreach (InstructData cmd in instructs) {
								if(cmd != null){
									// Stops at the first record that fails to serialize and
									// returns false.
									if (!cmd.write (data)) {
										re = false;
										break;
									}
								}else{
									_l.addError("insturct is null ====================");
								}
						}
						data.Position = 0;
						// data is the fresh stream from convert, so its length covers exactly this
						// batch.
						length = (int)data.Length;
						header = ByteUtil.convertByte (length);
						data.Write (header, 0, 4);
						return re;
				}

				public string printTranData ()
				{
						return string.Empty;
				}

				public byte[] convert ()
				{
						MemoryStream pins = new MemoryStream ();
						if (!write (pins)) {
								_l.addError ("转化数据出错");
								return null;
						}
						pins.Position = 0;
						// A batch without records is 5 bytes and fails this check, so it yields
						// null.
						if (length != pins.Length || length <= 10) {
								_l.addError (string.Format ("发送数据长度不匹配,计算大小:{0},实际大小:{1},{2}", length, pins.Length, printTranData ()));
								return null;
						}
						if (instructCount > 0) {
								byte[] _t = pins.ToArray ();
								MemoryStream outins = new MemoryStream ();
								int len = 0;
								byte f = 0;
								
								if (_t != null) {
										f = 0;
										if (GZIP) {
												f = 1;
												_t = ByteUtil.zip (_t);
												len = _t.Length;
												//#注互端加密(按顺序)
												if (ENCRYPT) {
														f = 2;
														// The key is the compressed length; XOR keeps the
														// length, so the receiver can pass the payload
														// length it reads.
														_t = ByteUtil.encrypt (_t, len);
												}
										} else {
												len = _t.Length;
										}
								}
								//head
								int len1 = 5 + len;
								// The leading value is 5 plus the payload length.
								byte[] dt = ByteUtil.convertByte (len1);
								outins.Write (dt, 0, 4);
								//#注互端加密
								outins.WriteByte (f);
								//body len
								dt = ByteUtil.convertByte (len);
								outins.Write (dt, 0, 4);

								if (len > 0) {
										outins.Write (_t, 0, len);
								}
								return outins.ToArray ();
						}
						return null;
				}

				public static ProtocolData convert (byte[] data)
				{
						try {
								int offset = 0;
								// data is the frame body after CoreSocket has removed its 4-byte
								// header.
								int cd = data [offset];
								offset++;
								int len = ByteUtil.convertInt (data, offset);
								offset += 4;
								if (len > 0) {
										byte[] _t = ByteUtil.copyByte (data, offset, len);
										if (cd == 1) {
												_t = ByteUtil.unzip (_t);
										} else if (cd == 2) {
												// Flag 2 is undone in reverse order: XOR with the
												// same length key first, then gunzip.
												_t = ByteUtil.encrypt (_t, len);
												_t = ByteUtil.unzip (_t);
										}
			
										offset = 0;

										// After the transform, _t starts with the batch that
										// write() produced: length, count, then records.
										int tlen = ByteUtil.convertInt (_t, offset);
										offset += 4;
										ProtocolData transData = new ProtocolData ();
										transData.length = tlen;
										int _total_len = transData.readHeader (_t);
										offset++; //跳过标识字符
					
										for (int i = 0; i < transData.instructCount; i++) {
												int instructLen = ByteUtil.convertInt (_t, offset);
												offset += 4;
												// Each record length counts its own four bytes, so
												// instructLen - 4 bytes are copied. Example: a batch
												// length of 22 holding one 17-byte record passes,
												// since 5 + 17 = 22.
												_total_len += instructLen;
												byte[] _fd = ByteUtil.copyByte (_t, offset, instructLen - 4);
												offset += instructLen - 4;
												transData.datas.Add (_fd);
										}
										if (tlen != _total_len) {
												_l.addError ("Data not error. len:" + tlen + " != " + _total_len);
												return null;
										}
										if (!transData.tranData ()) {
												_l.addError ("转议转化错误");
												return null;
										}
			
										return transData;
								}
						} catch (Exception e) {
								_l.addError (e.Message);
						}
						return null;
				}
		}
}
