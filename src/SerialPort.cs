/*
 * Reads and writes a serial device through a background thread. SerialThreadLoop calls
 * GenericSerialLoop and sleeps 10 ms while isRunning; each pass appends received bytes to
 * m_bufRead and calls the virtual ParseSerialData. TokSerialRF overrides that method to cut
 * 14-byte frames off the buffer and queue their 10-character payload on the shared RFReader.
 * Outgoing commands are appended to m_bufWrite and flushed by SendBlock or SendSerialData, so the
 * read thread and callers share isRunning, the port and both buffers.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.Collections;
using System.IO.Ports;
using UniLib;


public class TokSerialPort
{
	/// <summary>
	/// With one member, Threading is also UpdateMethod's default value, so the Threading checks
	/// below pass unless the field is given another value.
	/// </summary>
	public enum LoopUpdateMethod { Threading }
	
	public SerialPort SerialPort;
	public LoopUpdateMethod UpdateMethod;
	public string PortStatus { get { return portStatus; } set { portStatus = value; } }
	public bool IsOpen { get { return (SerialPort != null) && (SerialPort.IsOpen); } }
	public bool IsRunning { get { return isRunning; } set { isRunning = value; } }
	public string RawData { get { return rawData; } set { rawData = value; } }


    private ArrayList baudRates = new ArrayList() { 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 28800, 38400, 57600, 115200 };
    private ArrayList comPorts = new ArrayList();
	private string portStatus = "";

    public string ComPort = "COM5";
    public int BaudRate = 19200;
    public bool OpenPortOnStart = false;
	/// <summary>
	/// Kept at 10 ms so a Read on an idle port returns quickly and the read loop can notice
	/// isRunning turning false.
	/// </summary>
	public int ReadTimeout = 10;
	public int WriteTimeout = 10;
	private Thread serialThread;
	private bool isRunning = false;
    private string rawData = "Ready";
	protected const int BUFFER_SIZE = 4096;
	/// <summary>
	/// Counts of unparsed bytes at the front of m_bufRead and queued command bytes at the front of
	/// m_bufWrite.
	/// </summary>
	protected int m_iSizeRead = 0;
	protected int m_iSizeWrite = 0;
	protected object writeLock = new object();
	protected byte[] m_bufRead = new byte[BUFFER_SIZE];
	protected byte[] m_bufWrite = new byte[BUFFER_SIZE];


	public TokSerialPort()
    {
		PopulateComPorts();
		
		if(OpenPortOnStart)
        {
			OpenSerialPort();
		}
	}

	~TokSerialPort()
    {
		CloseSerialPort();
		Thread.Sleep(100);
		
		if(UpdateMethod == LoopUpdateMethod.Threading)
        {
			StopSerialThread();
		}
		
		Thread.Sleep(100);
	}
	
	/// <summary>
	/// Builds a fresh SerialPort from ComPort and BaudRate on each call. An exception from Open,
	/// such as a missing or busy port, is only logged; SerialPort then stays set to the unopened
	/// instance and no new thread is started.
	/// </summary>
	public virtual void OpenSerialPort()
    {
		try
        {
			SerialPort = new SerialPort(ComPort, BaudRate);
			SerialPort.ReadTimeout = ReadTimeout;
			SerialPort.WriteTimeout = WriteTimeout;
			SerialPort.Open();

			// A running read thread is reused; one that a close ended is waited for and started anew.
			if(UpdateMethod == LoopUpdateMethod.Threading && (serialThread == null || !isRunning))
            {
				if(serialThread != null)
				{
					serialThread.Join();
				}
				StartSerialThread();
			}
		}
        catch(Exception ex)
        {
			Trace.WriteLine("Error 1: " + ex.Message);
		}
	}
	
	/// <summary>
	/// Clearing isRunning first lets the read thread leave its loop after its current pass. The
	/// SerialPort object stays referenced, so IsOpen reads false and a later OpenSerialPort can
	/// join that thread. Any exception, including a null SerialPort before the first open, is
	/// swallowed and logged only if the port still reports open.
	/// </summary>
	public void CloseSerialPort()
    {
		try
        {
			isRunning = false;
			SerialPort.Close();
		}
        catch(Exception ex)
        {
			if(SerialPort != null && SerialPort.IsOpen)
            {
				Trace.WriteLine("Error 2B: " + ex.Message);
			}
		}
	}	

	public void StartSerialThread()
    {
		try
        {
			serialThread = new Thread(SerialThreadLoop);
			isRunning = true;
			serialThread.Start();
			Trace.WriteLine("Serial thread started!");
		}
        catch(Exception ex)
        {
			Trace.WriteLine("Error 3: " + ex.Message);
		}
	}
	
	private void SerialThreadLoop()
    {
		while(isRunning)
        {
			GenericSerialLoop();
			Thread.Sleep(10);
		}

		Trace.WriteLine("Ending Thread!");
	}
	
	/// <summary>
	/// Unlike CloseSerialPort, this also drops the thread and port references, so the next
	/// OpenSerialPort creates both anew without a join.
	/// </summary>
	public void StopSerialThread()
    {
		isRunning = false;
		Thread.Sleep(100);
		
		if(serialThread != null)
        {
			serialThread.Abort();
			Thread.Sleep(100);
			serialThread = null;
		}
		
		if(SerialPort != null)
        {
			SerialPort.Close();
			SerialPort = null;
		}
		
		this.portStatus = "Ended Serial Loop Thread";
        Trace.WriteLine("Ended Serial Loop Thread!");
	}

	public void SendSerialDataAsLine(string data)
    {
		if(SerialPort != null)
        {
			SerialPort.WriteLine(data);
		}
	}
	
	/// <summary>
	/// Flushes all queued bytes in one write and empties the queue. It returns false with nothing
	/// queued or no port, leaving the bytes in place. For example, four queued bytes are written,
	/// m_iSizeWrite drops to 0 and it returns true.
	/// </summary>
	public bool SendSerialData()
    {
		if(m_iSizeWrite <= 0)
        {
			return false;
		}
		
		if(SerialPort != null)
        {
			SerialPort.Write(m_bufWrite, 0, m_iSizeWrite);
			m_iSizeWrite = 0;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// One pass of the read thread. It does nothing while the port is closed; errors other than a
	/// timeout are logged and the next pass tries again.
	/// </summary>
	private void GenericSerialLoop()
    {
		try
        {
			if(SerialPort.IsOpen)
            {
				byte[] bufTemp = new byte[BUFFER_SIZE];
				// With the short ReadTimeout, an idle port surfaces as a TimeoutException handled
				// below. Only what still fits after the unparsed bytes is read; the rest waits in the
				// port for the next pass.
				int bytes = SerialPort.Read(bufTemp, 0, BUFFER_SIZE - m_iSizeRead);
				
				// New bytes go after those ParseSerialData left over, so a frame split across two
				// reads is rejoined. For example, 5 leftover bytes plus 9 new ones make a 14-byte
				// buffer.
				if(bytes > 0)
                {
					int i = 0;
					
					for(; i < bytes; i++)
                    {
						m_bufRead[m_iSizeRead + i] = bufTemp[i];
					}
					
					m_iSizeRead += bytes;
					ParseSerialData();	
				}
			}
		}
        catch(TimeoutException)
        {
		}
        catch(Exception ex)
        {
			Trace.WriteLine("Error 4: " + ex.Message);
		}
	}
	
	protected virtual void ParseSerialData()
    {

    }
	
	public void PopulateComPorts()
    {
		foreach (string s in SerialPort.GetPortNames())
        {
			comPorts.Add(s);
		}

		this.portStatus = "ComPort list population complete";
	}
	
	/// <summary>
	/// Closes an open port, then moves ComPort to the next name, wrapping to the first. With ports
	/// COM1, COM3 and COM5 and ComPort set to COM5, index 2 is the last one, so COM1 is chosen. A
	/// name not in the list gives index -1 and also picks the first name. An empty list makes
	/// comPorts[0] throw. The port is not reopened.
	/// </summary>
	public string UpdateComPort()
    {
		if(SerialPort != null && SerialPort.IsOpen)
        {
			CloseSerialPort();
		}
		
		int iIndex = comPorts.IndexOf(this.ComPort);
		
		if(iIndex + 1 <= comPorts.Count - 1)
        {
			this.ComPort = ((string)comPorts[(iIndex + 1)]);
		}
        else
        {
			this.ComPort = ((string)comPorts[0]);
		}
		
		this.portStatus = "ComPort set to: " + ComPort;
		return ComPort;
	}
	
	/// <summary>
	/// Cycles through baudRates the same way. 19200 at index 7 becomes 28800, 115200 wraps to 300,
	/// and a rate not in the list becomes 300. The port stays closed afterwards.
	/// </summary>
	public int UpdateBaudRate()
    {
		if(SerialPort != null && SerialPort.IsOpen)
        {
			CloseSerialPort();
		}
		
		int iBaud = baudRates.IndexOf(this.BaudRate);
		
		if(iBaud+1 <= baudRates.Count-1)
        {
			this.BaudRate = (int)baudRates[(iBaud + 1)];
		}
        else
        {
			this.BaudRate = (int)baudRates[0];
		}
		
		this.portStatus = "BaudRate set to: " + this.BaudRate.ToString();
		return this.BaudRate;
	}

	protected virtual void SendBlock(int bytes)
    {

	}
}

public class TokSerialRF : TokSerialPort
{
	/// <summary>
	/// Set once the start-up sequence has been written, so later opens of the same instance skip
	/// it.
	/// </summary>
	private bool m_bInitialized = false;
    private bool m_bTest = false;

    /// <summary>
    /// The base constructor runs first with the base defaults. These constructors then replace only
    /// ComPort and, in the second overload, BaudRate, without opening the port.
    /// </summary>
    public TokSerialRF()
    {
        ComPort = "COM3";
    }

    public TokSerialRF(string comPort, int baudRate)
    {
        ComPort = comPort;
        BaudRate = baudRate;
    }

	public override void OpenSerialPort()
    {
		base.OpenSerialPort();
		
		if(!IsRunning)
        {
			return;
		}
		
		if(!m_bInitialized)
        {
			m_bufWrite[0] = (byte)'k';
			m_bufWrite[1] = (byte)'!';
			m_bufWrite[2] = (byte)'M';
			m_bufWrite[3] = (byte)'E';
			m_iSizeWrite = 4;
			
			// SendSerialData flushes all queued bytes, and m_bInitialized is set only when it
			// returns true. A throwing write escapes this method, because only the base open
			// catches errors.
			if(SendSerialData())
            {
				m_bInitialized = true;
			}
		}
		
		SendOutputDOff();
		SendOutputEOff();
		SendOutputEOn();
		SendBlock(3);
	}

    /// <summary>
    /// Frame test: byte 0 is 0x02, bytes 1–10 are the id, and bytes 11–13 are 0x0D 0x0A 0x03. A
    /// match is queued and its 14 bytes removed; otherwise one byte is dropped and the test repeats
    /// at the next offset. At most 10 tries are made per call. With 3 stray bytes before a frame,
    /// tries 1–3 drop them and try 4 takes the frame; anything left waits for the next read.
    /// </summary>
    protected override void ParseSerialData()
    {
        for (int i = 0; m_iSizeRead >= 14 && i < 10; i++)
        {
            if (m_bufRead[0] == 0x02 && m_bufRead[11] == 0x0D && m_bufRead[12] == 0x0A && m_bufRead[13] == 0x03)
            {
                string cid = System.Text.Encoding.ASCII.GetString(m_bufRead, 1, 10);
                Singleton<RFReader>.Instance.Enqueue(cid);
                Trace.WriteLine("읽은 데이터: " + cid);
                ShiftReadBuffer(14);
            }
            else
            {
                ShiftReadBuffer(1);
            }
        }
    }

    /// <summary>
    /// Removes iShift bytes from the front of m_bufRead, logging the buffer as characters before
    /// and after. ParseSerialData passes 14 or 1, and a shift of at least the whole buffer just
    /// empties it.
    /// </summary>
    private bool ShiftReadBuffer(int iShift)
	{
        Trace.WriteLine("Shift << " + iShift.ToString());

        string strShift = "Shift PREV: ";
        for (int i = 0; i < m_iSizeRead; i++)
        {
            strShift += ((char)m_bufRead[i]).ToString();
        }

        Trace.WriteLine(strShift);

        if (m_iSizeRead <= iShift)
        {
            m_iSizeRead = 0;

            strShift = "Shift ERROR 1: ";
            for (int i = 0; i < m_iSizeRead; i++)
            {
                strShift += ((char)m_bufRead[i]).ToString();
            }

            Trace.WriteLine(strShift);
            return true;
		}
		
		if(m_iSizeRead < 1)
        {
			m_iSizeRead = 0;

            strShift = "Shift ERROR 2: ";
            for (int i = 0; i < m_iSizeRead; i++)
            {
                strShift += ((char)m_bufRead[i]).ToString();
            }

            Trace.WriteLine(strShift);
            return false;
		}
		
		if(iShift < 1)
        {
			for(int i = 1; i < m_iSizeRead; i++)
            {
				if(m_bufRead[i] == '(')
                { 
					iShift = i;
					break;
				}
			}
			
			if(iShift < 1)
            {
				m_iSizeRead = 0;
                strShift = "Shift ERROR 3: ";
                for (int i = 0; i < m_iSizeRead; i++)
                {
                    strShift += ((char)m_bufRead[i]).ToString();
                }

                Trace.WriteLine(strShift);
                return false;
			}
		}
		
		// Moves the kept bytes down. With 17 bytes and iShift 14, bytes 14–16 land at 0–2 and
		// m_iSizeRead becomes 3.
		for(int i = 0; i < m_iSizeRead - iShift; i++)
        {
			m_bufRead[i] = m_bufRead[(i + iShift)];
		}
		
		m_iSizeRead -= iShift;

        strShift = "Shift NEXT: ";
        for (int i = 0; i < m_iSizeRead; i++)
        {
            strShift += ((char)m_bufRead[i]).ToString();
        }

        Trace.WriteLine(strShift);
        return true;
	}

    /// <summary>
    /// Appends a four-byte command under writeLock, then SendBlock(4) writes the first four queued
    /// bytes. If older bytes were still queued, those go out now and these wait. The result is
    /// always true.
    /// </summary>
    public bool SendOutputAccept()
    {
        lock(writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'s';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'B';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'l';
            m_bufWrite[m_iSizeWrite + 3] = (byte)'e';
            m_iSizeWrite += 4;
        }
        SendBlock(4);
        return true;
    }

    public bool SendOutputReject()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'s';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'B';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'O';
            m_bufWrite[m_iSizeWrite + 3] = (byte)'e';
            m_iSizeWrite += 4;
        }
        SendBlock(4);
        return true;
    }

    public bool SendOutputBillOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'s';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'B';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'D';
            m_bufWrite[m_iSizeWrite + 3] = (byte)'e';
            m_iSizeWrite += 4;
        }
        SendBlock(4);
        return true;
    }

    public bool SendOutputBillOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'s';
            m_bufWrite[m_iSizeWrite+1] = (byte)'B';
            m_bufWrite[m_iSizeWrite+2] = (byte)'E';
            m_bufWrite[m_iSizeWrite+3] = (byte)'e';
            m_iSizeWrite += 4;
        }
        SendBlock(4);
        return true;
    }

    /// <summary>
    /// The lettered outputs use three-byte commands in braces, with the uppercase letter for On and
    /// the lowercase letter for Off. SendBlock(3) writes the first three queued bytes.
    /// </summary>
    public bool SendOutputAOn()
    {
        lock(writeLock)
        {
            m_bufWrite[m_iSizeWrite] 	 = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'A';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;            
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputBOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] 	 = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'B';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputCOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'C';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputDOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'D';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }
	
    public bool SendOutputEOn()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'E';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputAOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'a';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputBOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'b';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputCOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'c';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputDOff()
    {
        lock(writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'d';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3; 
        }
        SendBlock(3);
        return true;
    }

    public bool SendOutputEOff()
    {
        lock (writeLock)
        {
            m_bufWrite[m_iSizeWrite] = (byte)'{';
            m_bufWrite[m_iSizeWrite + 1] = (byte)'e';
            m_bufWrite[m_iSizeWrite + 2] = (byte)'}';
            m_iSizeWrite += 3;
        }
        SendBlock(3);
        return true;
    }

	/// <summary>
	/// Writes the first given number of queued bytes and shifts the rest down, or does nothing when
	/// fewer are queued. With 7 queued and bytes set to 3, positions 0–2 are written, 3–6 move to
	/// 0–3 and m_iSizeWrite becomes 4. A null or closed port makes Write throw before the shift,
	/// leaving the queue unchanged.
	/// </summary>
	protected override void SendBlock(int bytes)
    {
		if(m_iSizeWrite >= bytes)
        {
            lock (writeLock)
            {
                SerialPort.Write(m_bufWrite, 0, bytes);

                for (int i = 0; i < m_iSizeWrite - bytes; i++)
                {
                    m_bufWrite[i] = m_bufWrite[(i + bytes)];
                }

                m_iSizeWrite -= bytes;
            }
		}
	}
}
