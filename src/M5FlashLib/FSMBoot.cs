/*
 * Runs the boot-mode programming sequence for an RX64M target over a serial port as a polled state
 * machine that advances one small step per call. RX64M_FSM reads the outer step from
 * RX64M_Fsm_Status and calls the command method for that step. Each command method runs its own
 * sub-steps on the shared RX64M_Sts: build and send a packet, read the reply into RX64M_RX_Buf,
 * then check it. A result of 1 moves the outer step on. A result of cf_ERROR goes to
 * RX64M_FSM_Check_retries, which spends one unit of error_retry or, once none are left, ends the
 * sequence through sTransitionFSM.
 */
using System;

namespace M5FlashLib
{
	public partial class FSMBoot
	{
		/// <summary>
		/// Called after a command reports cf_ERROR. Returns 1 while retries remain, cf_ERROR once
		/// they run out, and 0 if building the log entry throws. RX64M_FSM ignores this result: the
		/// retry happens because the failing command has usually already reset RX64M_Sts to 0, so
		/// the next poll sends it again.
		/// </summary>
		public ushort RX64M_FSM_Check_retries(byte[] bytes)
		{
			ushort functionReturnValue = default;
			var state = default(byte);

			try
			{
				// Each failure costs one unit of error_retry. With error_retry at 3, three
				// failures are logged and allowed, and the fourth ends the sequence.
				if (error_retry > 0)
				{
					error_retry = (byte)(error_retry - 1);
					// The log line pairs the retries still left with the error text the failing
					// command wrote into vfFSMErrorHandle.
					var commandStr = error_retry.ToString() + " " + vfFSMErrorHandle;
					// The raw reply bytes are decoded as UTF-16 only so they can be logged. If the
					// buffer is null, GetString throws, and the catch below returns 0.
					var literalStr = System.Text.Encoding.Unicode.GetString(bytes);
					Log("RX64M_FSM_Check_retries() ----> " + commandStr + "\r\n" + literalStr);
					functionReturnValue = 1;
				}
				else
				{
					// No retries are left, so the outer machine is sent to state 0 through
					// sTransitionFSM.
					state = 0;
					sTransitionFSM(ref state);
					Log("RX64M_FSM_Check_retries() ---->  cf_ERROR");
					functionReturnValue = cf_ERROR;
				}
			}
			catch (Exception ex)
			{
				// The exception details are gathered into one message and shown with
				// Module1.MsgErr.
				vfStrErrorString = "Class name: FSMBoot\r\n\r\nError source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message;
				Module1.MsgErr(vfStrErrorString);
				functionReturnValue = 0;
			}

			return functionReturnValue;
		}

		/// <summary>
		/// Handles one poll of the programming sequence, doing at most one sub-step of the current
		/// command. Steps 0 to 15 run in a fixed order: device type, endian notification,
		/// frequency, bit rate, synchronization, ID authentication, three erase steps,
		/// configuration clearing, programming, OFS, endian setting, ID code set and read, and
		/// command protection. The result is always vfActualState, never the command's own result.
		/// </summary>
		public ushort RX64M_FSM()
		{
			var state = default(byte);
			ushort functionReturnValue = default;

			try
			{
				// Every case follows the same pattern. On 1 it moves to the next step, on cf_ERROR
				// it calls the retry check, and on any other result it leaves the step unchanged
				// so the same command is polled again.
				switch (RX64M_Fsm_Status)
				{
					case 0:
						{
							functionReturnValue = RX64M_Device_Type_Acquisition_Cmd();
							if ((functionReturnValue == 1))
							{
								state = 1;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}

					case 1:
						{
							state = 0;
							// The endian notification sends the value held in state, here 0. The
							// same local variable is then reused for the next step number.
							functionReturnValue = RX64M_Endian_Notification_Cmd(ref state);
							if ((functionReturnValue == 1))
							{
								state = 2;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}

					case 2:
						{
							functionReturnValue = RX64M_Frequency_Setting_Cmd();
							if ((functionReturnValue == 1))
							{
								state = 3;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}

					case 3:
						{
							// The field vfProgrammingBaudRate is passed by reference. On success,
							// the bit-rate command also switches the host port to this same
							// field's value.
							functionReturnValue = RX64M_Bit_Rate_Setting_Cmd(ref vfProgrammingBaudRate);
							if ((functionReturnValue == 1))
							{
								state = 4;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
					case 4:
					    {
					        functionReturnValue = RX64M_Synchronization_Cmd();
					        if ((functionReturnValue == 1))
					        {
					            state = 5;
					            RX64M_change_sts(ref state);
					        }
					        else if ((functionReturnValue == cf_ERROR))
					        {
					            RX64M_FSM_Check_retries(RX64M_RX_Buf);
					        }
					        else
					        {
					        } // Do nothing
					        break;
					    }
					case 5:
						{
							functionReturnValue = RX64M_ID_Authentication_Mode_Acquisition_Cmd();
							if ((functionReturnValue == 1))
							{
								state = 6;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
					    
                    case 6:
                        {
							// The erase work is split across steps 6, 7 and 8, each calling
							// RX64M_Area_Erase_Cmd with a different argument (16, 32, then 0).
							functionReturnValue = RX64M_Area_Erase_Cmd(16);
							if ((functionReturnValue == 1))
							{
								state = 7;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
                    case 7:
                        {
							functionReturnValue = RX64M_Area_Erase_Cmd(32);
							if ((functionReturnValue == 1))
							{
								state = 8;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
                    case 8:
                        {
							functionReturnValue = RX64M_Area_Erase_Cmd(0);
							if ((functionReturnValue == 1))
							{
								// In cfERASE_ONLY mode the sequence finishes after the last erase
								// step and skips everything from configuration clearing onward.
								if ((vfBootModeActive == eBootModes.cfERASE_ONLY))
								{
									// The finished state is reached through sTransitionFSM, not
									// RX64M_change_sts, in the same way as after step 15.
									state = (byte)cfFSM_DONE;
									sTransitionFSM(ref state);
								}
								else
								{
									state = 9;
									RX64M_change_sts(ref state);
								}
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
					case 9:
						{
							functionReturnValue = RX64M_Configuration_Clearing_Cmd();
							if ((functionReturnValue == 1))
							{
								state = 10;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
					case 10:
						{
							functionReturnValue = RX64M_Programming_Cmd();
							if ((functionReturnValue == 1))
							{
								state = 11;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
					case 11:
						{
							functionReturnValue = RX64M_OFS_Setting_Cmd();
							if ((functionReturnValue == 1))
							{
								state = 12;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
					case 12:
						{
							functionReturnValue = RX64M_Endian_Setting_Cmd();
							if ((functionReturnValue == 1))
							{
								state = 13;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
                    case 13:
                        {
							functionReturnValue = RX64M_ID_code_setting_Cmd();
							if ((functionReturnValue == 1))
							{
								state = 14;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
                    case 14:
                        {
							functionReturnValue = RX64M_ID_code_acquisition_Cmd();
							if ((functionReturnValue == 1))
							{
								state = 15;
								RX64M_change_sts(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
                    case 15:
                        {
							functionReturnValue = RX64M_command_protection_setting_Cmd();
							if ((functionReturnValue == 1))
							{
								// The last command succeeding ends the whole sequence in
								// cfFSM_DONE.
								state = (byte)cfFSM_DONE;
								sTransitionFSM(ref state);
							}
							else if ((functionReturnValue == cf_ERROR))
							{
								RX64M_FSM_Check_retries(RX64M_RX_Buf);
							}
							else
							{
							} // Do nothing
							break;
						}
					default:
						{
							// An outer step outside 0 to 15 records an error text and sends the
							// machine to state 0.
							vfFSMErrorHandle = "FSM Status Unknow";
							state = 0;
							sTransitionFSM(ref state);
							break;
						}
				}

				// This overwrites whatever the command returned, so callers see the overall state
				// and not the per-command 1 or cf_ERROR.
				functionReturnValue = vfActualState;
			}
			catch (Exception ex)
			{
				vfStrErrorString = "Class name: FSMBoot\r\n\r\nError source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message;
				Module1.MsgErr(vfStrErrorString);
				// Even after an exception the caller gets the current overall state.
				functionReturnValue = vfActualState;
			}


			return functionReturnValue;
		}


		/// <summary>
		/// Device type acquisition takes five sub-steps: send, read the first reply, echo that
		/// reply back if it is positive, read the second reply, then check it. It returns 1 only
		/// from sub-step 4. While the exchange is still in progress the result stays at its default
		/// of 0.
		/// </summary>
		private ushort RX64M_Device_Type_Acquisition_Cmd()
		{
			ushort functionReturnValue = default;
			try
			{
				switch (RX64M_Sts)
				{
					case 0:  // State 0 : Send the command
						{
							// The packet is 0x01, 0x00, a byte that counts the command byte plus
							// payload (here only the command, so 1), the command 0x38, the
							// checksum and 0x03. The checksum makes the bytes from position 1 to
							// the checksum add up to 0 mod 256: 0x00 + 0x01 + 0x38 = 0x39, and
							// 0x100 - 0x39 = 0xC7.
							RX64M_TX_Buf = new byte[6];
							RX64M_TX_Buf[0] = 0x1;
							RX64M_TX_Buf[1] = 0;
							RX64M_TX_Buf[2] = 0x1;
							RX64M_TX_Buf[3] = 0x38;
							RX64M_TX_Buf[4] = 0xC7;
							RX64M_TX_Buf[5] = 0x3;
							vfCOMHandle.sSerialWrite(ref RX64M_TX_Buf);
							byte st = 1;
							RX64M_command_change_status(ref st);
							break;
						}
                    case 1: //State 1 : Response
                       {
							var Byte_Received = vfCOMHandle.SerialRead_RX64M_Command();
							// A negative count leaves the sub-step unchanged, so after a retry the
							// next poll reads again instead of resending.
							if ((Byte_Received < 0))
							{
								vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Serial - General error";
								functionReturnValue = cf_ERROR;
							}
							else if ((Byte_Received > 0))
							{
								// The array length is just Byte_Received. The loop copies exactly
								// that many bytes from the port's shared buffer.
								RX64M_RX_Buf = new byte[Byte_Received - 1 + 1];
								RX64M_TX_Buf = new byte[Byte_Received - 1 + 1];
								for (uint i = 0u, loopTo = checked((uint)(Byte_Received - 1)); i <= loopTo; i++)
									RX64M_RX_Buf[(int)i] = vfCOMHandle.afByteSerialBuffer[(int)i];

								// The TX buffer allocated above is replaced by a reference to the
								// same array as the RX buffer. The echo in sub-step 2 therefore
								// sends back the reply exactly as it was received.
								RX64M_TX_Buf = RX64M_RX_Buf;
								byte st = 2;
								RX64M_command_change_status(ref st);
							}
							else
							{
								// A zero count is a timeout. The sub-step goes back to 0, so the
								// command is sent again on the next poll.
								byte st = 0;
								RX64M_command_change_status(ref st);
								vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Serial - Timeout error";
								functionReturnValue = cf_ERROR;
							}


							break;
						}
                    case 2: //State 2 : Verify if the data must be re-send
                       {
							// Byte 3 of a reply repeats the command code when it succeeds. The
							// same code with the high bit set (0x38 | 0x80 = 0xB8) marks an error,
							// and byte 4 then holds the error code.
							// An error reply sends the command again on the retry
							byte sts0 = 0;
							RX64M_command_change_status(ref sts0);
							// Only a positive first reply is echoed to the device, and then the
							// second reply is awaited in sub-step 3.
							if ((RX64M_RX_Buf[3] == 0x38))
							{
								vfCOMHandle.sSerialWrite(ref RX64M_TX_Buf);
								byte st = 3;
								RX64M_command_change_status(ref st);
							}
							else if ((RX64M_RX_Buf[3] == 0xB8))
							{
								switch (RX64M_RX_Buf[4])
								{
									case 0xC1:
										{
											vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Packet Error";
											break;
										}
									case 0xC2:
										{
											vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Checksum Error";
											break;
										}
									case 0xC3:
										{
											vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Flow Error";
											break;
										}
									default:
										{
											vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Serial Data Error";
											break;
										}
								}

								functionReturnValue = cf_ERROR;
							}
					        else
							{
								vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Serial Data Error";
								functionReturnValue = cf_ERROR;
							}

							break;
						}
					case 3:
						{
							// This read is the same as sub-step 1 but without setting up an echo.
							// It only fills RX64M_RX_Buf for the check in sub-step 4.
							var Byte_Received = vfCOMHandle.SerialRead_RX64M_Command();
							if ((Byte_Received < 0))
							{
								vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Serial - General error";
								functionReturnValue = cf_ERROR;
							}
							else if ((Byte_Received > 0))
							{
								RX64M_RX_Buf = new byte[Byte_Received - 1 + 1];
								for (uint i = 0u, loopTo1 = checked((uint)(Byte_Received - 1)); i <= loopTo1; i++)
									RX64M_RX_Buf[(int)i] = vfCOMHandle.afByteSerialBuffer[(int)i];
								byte st = 4;
								RX64M_command_change_status(ref st);

							}
							else
							{
								byte st = 0;
								RX64M_command_change_status(ref st);
								vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Serial - Timeout error";
								functionReturnValue = cf_ERROR;
							}
							break;
						}
                    case 4: //State 4 : Check response
                       {
							{
								{
									// The sub-step is reset before the reply is judged, so this
									// command restarts from sending whether it passes or fails.
									byte st = 0;
									RX64M_command_change_status(ref st);
									if ((RX64M_RX_Buf[3] == 0x38))
									{
										vfFSMProgressHandle.ProgressStr = "Device Type Acquisition --> OK";
										vfFSMProgressHandle.Verbose = true;
										functionReturnValue = 1;
										// This is the only path that returns 1. The early return
										// ends the method before the shared return at the bottom.
										return functionReturnValue;
									}
									else if ((RX64M_RX_Buf[3] == 0xB8))
									{
										switch (RX64M_RX_Buf[4])
										{
											case 0xC1:
												{
													vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Packet Error";
													break;
												}
											case 0xC2:
												{
													vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Checksum Error";
													break;
												}
											case 0xC3:
												{
													vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Flow Error";
													break;
												}
											default:
												{
													vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Serial Data Error";
													break;
												}
										}
									}
									else
									{
										vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Serial Data Error";
									}

									// Every non-positive reply ends here with the error text
									// already chosen. Because both branches return, control never
									// falls into the default case.
									functionReturnValue = cf_ERROR;
									return functionReturnValue;
								}
							}
						}


					// A sub-step value with no matching case resets the sub-step and reports a
					// software error.
					default:
						{
							byte st = 0;
							RX64M_command_change_status(ref st);
							vfFSMErrorHandle = "RX64M Device Type Acquisition Command" + "\r\n" + "Programming send command - Software error";
							functionReturnValue = cf_ERROR;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				vfStrErrorString = "Class name: FSMBoot\r\n\r\nError source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message;
				Module1.MsgErr(vfStrErrorString);
				// Unlike the other command methods, an exception here returns 0 and not cf_ERROR,
				// so RX64M_FSM simply polls this step again.
				functionReturnValue = 0;
			}



			return functionReturnValue;
		}

//Endian notification command : notify the endianess to the device
		private ushort RX64M_Endian_Notification_Cmd(ref byte endianess)
		{
			// Endian notification has only three sub-steps (send, read, check) with no echo step.
			// It returns 1 when the reply repeats 0x36 and cf_ERROR otherwise.
			ushort functionReturnValue = default;
			int Byte_Received = 0;
			try
			{
				switch (RX64M_Sts)
				{
					case 0: //State 0 : Send the command
						{
							// The length byte is 2, counting the command and the one endian byte.
							RX64M_TX_Buf = new byte[7];
							byte checksum;
							RX64M_TX_Buf[0] = 0x1;
							RX64M_TX_Buf[1] = 0;
							RX64M_TX_Buf[2] = 0x2;
							RX64M_TX_Buf[3] = 0x36;
							RX64M_TX_Buf[4] = endianess;
							// Here 56 is 0x00 + 0x02 + 0x36. With endianess 0 the checksum is -56
							// mod 256, which is 0xC8.
							checksum = (byte)(-(56 + endianess));
							RX64M_TX_Buf[5] = checksum;
							RX64M_TX_Buf[6] = 0x3;
							vfCOMHandle.sSerialWrite(ref RX64M_TX_Buf);
							byte st = 1;
							RX64M_command_change_status(ref st);
							break;
						}
					case 1:
						{
							Byte_Received = vfCOMHandle.SerialRead_RX64M_Command();




							// The three read outcomes are treated as in device type acquisition: a
							// negative count keeps the sub-step, zero resets it, and a positive
							// count moves on to the check.
							if ((Byte_Received < 0))
							{
								vfFSMErrorHandle = "RX64M Endian Notification Command" + "\r\n" + "Serial - General error";
								functionReturnValue = cf_ERROR;
							}
							else if ((Byte_Received > 0))
							{
								// No echo follows this command, so only the RX buffer is filled.
								RX64M_RX_Buf = new byte[Byte_Received - 1 + 1];
								for (uint i = 0u, loopTo = checked((uint)(Byte_Received - 1)); i <= loopTo; i++)
									RX64M_RX_Buf[(int)i] = vfCOMHandle.afByteSerialBuffer[(int)i];
								byte st = 2;
								RX64M_command_change_status(ref st);
							}
							else
							{
								byte st = 0;
								RX64M_command_change_status(ref st);
								vfFSMErrorHandle = "RX64M Endian Notification Command" + "\r\n" + "Serial - Timeout error";
								functionReturnValue = cf_ERROR;
							}

							break;
						}
					case 2: //State 2 : Check response
						{
							{
								{
									// Resetting to sub-step 0 here lets the next command, or a
									// retry of this one, start from sending.
									byte st = 0;
									RX64M_command_change_status(ref st);
									if ((RX64M_RX_Buf[3] == 0x36))
									{
										vfFSMProgressHandle.ProgressStr = "Endian Notification     --> OK";
										vfFSMProgressHandle.Verbose = true;
										functionReturnValue = 1;
										return functionReturnValue;
									}
									else if ((RX64M_RX_Buf[3] == 0xB6))
									{
										switch (RX64M_RX_Buf[4])
										{
											case 0xC1:
												{
													vfFSMErrorHandle = "RX64M Endian Notification Command" + "\r\n" + "Packet Error";
													break;
												}
											case 0xC2:
												{
													vfFSMErrorHandle = "RX64M Endian Notification Command" + "\r\n" + "Checksum Error";
													break;
												}
											case 0xC3:
												{
													vfFSMErrorHandle = "RX64M Endian Notification Command" + "\r\n" + "Flow Error";
													break;
												}
											case 0xD7:
												{
													// Error code 0xD7 appears only in this command's
													// reply handling.
													vfFSMErrorHandle = "RX64M Endian Notification Command" + "\r\n" + "Endian Error";
													break;
												}
											default:
												{
													vfFSMErrorHandle = "RX64M Endian Notification Command" + "\r\n" + "Serial data error";
													break;
												}
										}
									}
									else
									{
										vfFSMErrorHandle = "RX64M Endian Notification Command" + "\r\n" + "Serial data error";
									}

									// Any reply other than 0x36 is a failure, including one whose
									// byte 3 matches neither form.
									functionReturnValue = cf_ERROR;
									return functionReturnValue;
								}
							}
						}

					default:
						{
							byte st = 0;
							RX64M_command_change_status(ref st);
							vfFSMErrorHandle = "RX64M Endian Notification Command" + "\r\n" + "Programming send command - Software error";
							functionReturnValue = cf_ERROR;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				// The catch does not set the result, so it stays whatever the try block last
				// assigned, usually the default 0.
				vfStrErrorString = "Class name: FSMBoot\r\n\r\nError source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message;
				Module1.MsgErr(vfStrErrorString);
			}



			return functionReturnValue;
		}

//Frequency setting command : setting oscillation frequency of RX64M
		private ushort RX64M_Frequency_Setting_Cmd()
		{
			// Frequency setting follows the same five sub-steps as device type acquisition,
			// including echoing the first positive reply. CSUM holds the running sum used for the
			// checksum.
			int CSUM = default;
			ushort functionReturnValue = default;
			try
			{
				switch (RX64M_Sts)
				{
					case 0: //State 0 : Send the command
						{
							// The packet is 14 bytes. The length byte 9 counts the command 0x32
							// plus the eight bytes at positions 4 to 11, all of them fixed here.
							RX64M_TX_Buf = new byte[14];
							byte checksum;
							RX64M_TX_Buf[0] = 0x1;
							RX64M_TX_Buf[1] = 0;
							RX64M_TX_Buf[2] = 9;
							RX64M_TX_Buf[3] = 0x32;

							RX64M_TX_Buf[4] = 0x0;
							RX64M_TX_Buf[5] = 0xF4;
							RX64M_TX_Buf[6] = 0x24;
							RX64M_TX_Buf[7] = 0x0;
							RX64M_TX_Buf[8] = 0x7;
							RX64M_TX_Buf[9] = 0x27;
							RX64M_TX_Buf[10] = 0xE;

							RX64M_TX_Buf[11] = 0x0;
							// The loop adds bytes 1 to 11. For this packet the sum is 399. 399 mod
							// 256 is 143, so the checksum byte is 256 - 143 = 113 (0x71).
							for (uint i = 0; i <= 10; i++)
								CSUM += RX64M_TX_Buf[i + 1];
							checksum = (byte)(-CSUM);
							RX64M_TX_Buf[12] = checksum;
							RX64M_TX_Buf[13] = 0x3;
							vfCOMHandle.sSerialWrite(ref RX64M_TX_Buf);
							byte st = 1;
							RX64M_command_change_status(ref st);
							break;
						}
					case 1:
						{
							var Byte_Received = vfCOMHandle.SerialRead_RX64M_Command();
							if ((Byte_Received < 0))
							{
								vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Serial - General error";
								functionReturnValue = cf_ERROR;
							}
							else if ((Byte_Received > 0))
							{
								RX64M_RX_Buf = new byte[Byte_Received - 1 + 1];
								RX64M_TX_Buf = new byte[Byte_Received - 1 + 1];
								for (uint i = 0u, loopTo1 = checked((uint)(Byte_Received - 1)); i <= loopTo1; i++)
									RX64M_RX_Buf[(int)i] = vfCOMHandle.afByteSerialBuffer[(int)i];

								// The received reply becomes the packet that sub-step 2 sends
								// back.
								RX64M_TX_Buf = RX64M_RX_Buf;
								byte st = 2;
								RX64M_command_change_status(ref st);
							}
							else
							{
								byte st = 0;
								RX64M_command_change_status(ref st);
								vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Serial - Timeout error";
								functionReturnValue = cf_ERROR;
							}


							break;
						}
					case 2: //State 2 : Verify if the data must be re-send
						{
							// An error reply sends the command again on the retry
							byte sts0 = 0;
							RX64M_command_change_status(ref sts0);
							// 0x32 confirms the command. 0xB2, the same code with the high bit
							// set, carries an error code in byte 4.
							if ((RX64M_RX_Buf[3] == 0x32))
							{
								vfCOMHandle.sSerialWrite(ref RX64M_TX_Buf);
								byte st = 3;
								RX64M_command_change_status(ref st);
							}
							else if ((RX64M_RX_Buf[3] == 0xB2))
							{
								switch (RX64M_RX_Buf[4])
								{
									case 0xC1:
										{
											vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Packet Error";
											break;
										}
									case 0xC2:
										{
											vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Checksum Error";
											break;
										}
									case 0xC3:
										{
											vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Flow Error";
											break;
										}
									case 0xD1:
										{
											// 0xD1 and 0xD2 are error codes only this command
											// checks for.
											vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Input frequency error)";
											break;
										}
									case 0xD2:
										{
											vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "System clock (ICLK) frequency error)";
											break;
										}
									default:
										{
											vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Serial Data Error";
											break;
										}
								}

								functionReturnValue = cf_ERROR;
							}
					        else
							{
								vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Serial Data Error";
								functionReturnValue = cf_ERROR;
							}

							break;
						}
					case 3:
						{
							// The second reply is read only after the echo has been written.
							var Byte_Received = vfCOMHandle.SerialRead_RX64M_Command();
							if ((Byte_Received < 0))
							{
								vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Serial - General error";
								functionReturnValue = cf_ERROR;
							}
							else if ((Byte_Received > 0))
							{
								RX64M_RX_Buf = new byte[Byte_Received - 1 + 1];
								for (uint i = 0u, loopTo2 = checked((uint)(Byte_Received - 1)); i <= loopTo2; i++)
									RX64M_RX_Buf[(int)i] = vfCOMHandle.afByteSerialBuffer[(int)i];

								byte st = 4;
								RX64M_command_change_status(ref st);
							}
							else
							{
								byte st = 0;
								RX64M_command_change_status(ref st);
								vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Serial - Timeout error";
								functionReturnValue = cf_ERROR;
							}


							break;
						}
					case 4: //State 4 : Check response
						{
							{
								{
									// Reset before judging the reply, as in the other commands.
									byte st = 0;
									RX64M_command_change_status(ref st);
									if ((RX64M_RX_Buf[3] == 0x32))
									{
										vfFSMProgressHandle.ProgressStr = "Frequency Setting       --> OK";
										vfFSMProgressHandle.Verbose = true;
										functionReturnValue = 1;
										return functionReturnValue;
									}
									else if ((RX64M_RX_Buf[3] == 0xB2))
									{
										switch (RX64M_RX_Buf[4])
										{
											case 0xC1:
												{
													vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Packet Error";
													break;
												}
											case 0xC2:
												{
													vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Checksum Error";
													break;
												}
											case 0xC3:
												{
													vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Flow Error";
													break;
												}
											case 0xD1:
												{
													vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Input Frequency Error";
													break;
												}
											case 0xD2:
												{
													vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "System Clock ICLK Frequency Error";
													break;
												}
											default:
												{
													vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Serial Data Error";
													break;
												}
										}
									}
									else
									{
										vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Serial Data Error";
									}

									// Reached by every reply that is not positive, with
									// vfFSMErrorHandle already set.
									functionReturnValue = cf_ERROR;
									return functionReturnValue;
								}
							}
						}
					default:
						{
							byte st = 0;
							RX64M_command_change_status(ref st);
							vfFSMErrorHandle = "RX64M Frequency Setting Command" + "\r\n" + "Programming send command - Software error";
							functionReturnValue = cf_ERROR;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				// An exception leaves the result at its last assigned value.
				vfStrErrorString = "Class name: FSMBoot\r\n\r\nError source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message;
				Module1.MsgErr(vfStrErrorString);
			}


			return functionReturnValue;
		}        
    
	//bit rate setting command : setting data transfer speed for write operation 
	private ushort RX64M_Bit_Rate_Setting_Cmd(ref ushort bitrate)
	{
		// Bit-rate setting sends, reads and checks, with no echo step. On a positive reply it also
		// retunes the host port, and it returns 1 only if that succeeds.
		ushort functionReturnValue = default;
		int Byte_Received = 0;

		try
		{
			switch (RX64M_Sts)
			{
				case 0: //State 0 : Send the command
					{
						// The length byte 5 counts the command 0x34 plus the four value bytes at
						// positions 4 to 7.
						RX64M_TX_Buf = new byte[10];
						byte checksum;
						RX64M_TX_Buf[0] = 0x1;
						RX64M_TX_Buf[1] = 0;
						RX64M_TX_Buf[2] = 5;
						RX64M_TX_Buf[3] = 0x34;

						// The requested rate is scaled by RX64M_BIT_RATE_UNIT. The value is then
						// written big-endian into bytes 4 to 7.
						var Value = bitrate * RX64M_BIT_RATE_UNIT;
						RX64M_TX_Buf[4] = (byte)((Value & 0xFF000000) >> 24);
						RX64M_TX_Buf[5] = (byte)((Value & 0xFF0000) >> 16);
						RX64M_TX_Buf[6] = (byte)((Value & 0xFF00) >> 8);
						// Byte 7 is always 0, so the lowest 8 bits of Value are never sent.
						RX64M_TX_Buf[7] = 0;

						// Here 57 is 0x00 + 0x05 + 0x34. For Value 0x0001C200 the bytes are 00 01
						// C2 00, and the checksum is -(57 + 0 + 1 + 194 + 0) = -252, which is 0x04
						// as a byte.
						checksum = (byte)(-(57 + RX64M_TX_Buf[4] + RX64M_TX_Buf[5] + RX64M_TX_Buf[6] + RX64M_TX_Buf[7]));
						RX64M_TX_Buf[8] = checksum;
						RX64M_TX_Buf[9] = 0x3;

						vfCOMHandle.sSerialWrite(ref RX64M_TX_Buf);
						byte st = 1;

						RX64M_command_change_status(ref st);
						break;
					}
				case 1: //State 1 : Acquire the response
					{
						// A negative count keeps the sub-step for another read, zero resets it for
						// a resend, and a positive count leads to the check.
						Byte_Received = vfCOMHandle.SerialRead_RX64M_Command();
						if ((Byte_Received < 0))
						{
							vfFSMErrorHandle = "RX64M Bit-Rate Setting Command" + "\r\n" + "Serial - General error";
							functionReturnValue = cf_ERROR;
						}
						else if ((Byte_Received > 0))
						{
							RX64M_RX_Buf = new byte[Byte_Received - 1 + 1];
							for (uint i = 0u, loopTo3 = checked((uint)(Byte_Received - 1)); i <= loopTo3; i++)
								RX64M_RX_Buf[(int)i] = vfCOMHandle.afByteSerialBuffer[(int)i];
							byte st = 2;

							RX64M_command_change_status(ref st);
						}
						else
						{
							byte st = 0;
							RX64M_command_change_status(ref st);
							vfFSMErrorHandle = "RX64M Bit-Rate Setting Command" + "\r\n" + "Serial - Timeout error";
							functionReturnValue = cf_ERROR;
						}

						break;
					}
				case 2: //State 2 : Check response
					{
						{
							{
								// The sub-step is reset before checking, so a later call starts by
								// sending again.
								byte st = 0;
								RX64M_command_change_status(ref st);

								if ((RX64M_RX_Buf[3] == 0x34))
								{
									vfFSMProgressHandle.ProgressStr = "Bit-Rate Setting        --> OK";
									vfFSMProgressHandle.Verbose = true;
									// The host port changes speed only after the device has
									// confirmed the new rate. If the port cannot switch, the
									// command fails even though the device accepted it.
									vfCOMHandle.NewBaudRateValue = vfProgrammingBaudRate;
									if (vfCOMHandle.NewBaudRateCom())
									{
										functionReturnValue = 1;
									}
									else
									{
										vfFSMErrorHandle = "Bit rate setting error - COM problem error";
										functionReturnValue = cf_ERROR;
									}

									return functionReturnValue;
								}
					            else if ((RX64M_RX_Buf[3] == 0xB4))
								{
									switch (RX64M_RX_Buf[4])
									{
										case 0xC1:
											{
												vfFSMErrorHandle = "RX64M Bit Rate Setting Command" + "\r\n" + "Packet Error";
												break;
											}
										case 0xC2:
											{
												vfFSMErrorHandle = "RX64M Bit Rate Setting Command" + "\r\n" + "Checksum Error";
												break;
											}
										case 0xC3:
											{
												vfFSMErrorHandle = "RX64M Bit Rate Setting Command" + "\r\n" + "Flow Error";
												break;
											}
										case 0xD4:
											{
												// 0xD4 is the bit-rate error code, checked only by
												// this command.
												vfFSMErrorHandle = "RX64M Bit Rate Setting Command" + "\r\n" + "Bit Rate Error";
												break;
											}
										default:
											{
												vfFSMErrorHandle = "RX64M Bit Rate Setting Command" + "\r\n" + "Serial data error";
												break;
											}
									}
								}
								else
								{
									vfFSMErrorHandle = "RX64M Bit Rate Setting Command" + "\r\n" + "Serial data error";
								}

								// All non-positive replies get cf_ERROR here. The break below then
								// leaves the switch and reaches the shared return, not the default
								// case.
								functionReturnValue = cf_ERROR;
							}

							break;
						}
					}

				default:
					{
						byte st = 0;
						RX64M_command_change_status(ref st);
						vfFSMErrorHandle = "RX64M Bit-Rate Setting Command" + "\r\n" + "Programming send command - Software error";
						functionReturnValue = cf_ERROR;
						break;
					}
			}
		}
		catch (Exception ex)
		{
			// The catch reports the exception but does not assign a result.
			vfStrErrorString = "Class name: FSMBoot\r\n\r\nError source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message;
			Module1.MsgErr(vfStrErrorString);
		}


		return functionReturnValue;
	}
	}
}
