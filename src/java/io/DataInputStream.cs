/*
 * Gives the text loader a small Java-style binary reader over a FileStream. InputStream opens a
 * file under /Application/resources, and DataInputStream reads bytes, shorts and ints from it in
 * big-endian order and can skip forward. After close the wrapped stream is dropped, so any later
 * read throws IOException.
 */
using Sce.PlayStation.Core;
using System.IO;
using WingWarriors;

namespace java.io
{
	public class DataInputStream 
	{
		private InputStream m_vInputStream;
		
		public DataInputStream(InputStream inputStream) {
		    this.m_vInputStream = inputStream;
		}
		
		public void close() {
	        m_vInputStream.m_vFileStream.Close();	        
	        m_vInputStream = null;
	    }
		
		/// <summary>
		/// Moves the position by a count relative to the current one without reading bytes.
		/// </summary>
		public void skip(int _iSkipBytes) {
			@FileStream a = m_vInputStream.m_vFileStream;
			a.Position += _iSkipBytes;
		}		   
	
	    private byte m_iByte1;
	    private byte m_iByte2;
	    private byte m_iByte3;
	    private byte m_iByte4;
	
	    public byte readByte() {
	        if (m_vInputStream == null) {
	            throw new @IOException("the stream has been closed and the contained input stream does not support reading after close, or another I/O error occurs.");
	        }
	        
	        // The end check runs only before the first byte of each read.
	        if (m_vInputStream.m_vFileStream.Position == m_vInputStream.m_vFileStream.Length) {
	            throw new @EOFException("this input stream has reached the end.");
	        }
		
	        return (byte) m_vInputStream.m_vFileStream.ReadByte();
	    }
	
		public short readShort() { 
	        if (m_vInputStream == null) {
	            throw new @IOException("the stream has been closed and the contained input stream does not support reading after close, or another I/O error occurs.");
	        }
	
	        if (m_vInputStream.m_vFileStream.Position == m_vInputStream.m_vFileStream.Length) {
	            throw new @EOFException("this input stream has reached the end.");
	        }
	
	        m_iByte1 = (byte) m_vInputStream.m_vFileStream.ReadByte();
	        m_iByte2 = (byte) m_vInputStream.m_vFileStream.ReadByte();
	
	        // Big-endian order, so bytes 01 02 give 258.
	        return ((short) ((m_iByte1 << 8) + m_iByte2));
		}
		
		public int readInt() { 
	        if (m_vInputStream == null) {
	            throw new @IOException("the stream has been closed and the contained input stream does not support reading after close, or another I/O error occurs.");
	        }
	
	        if (m_vInputStream.m_vFileStream.Position == m_vInputStream.m_vFileStream.Length) {
	            throw new @EOFException("this input stream has reached the end.");
	        }
	
	        m_iByte1 = (byte) m_vInputStream.m_vFileStream.ReadByte();
	        m_iByte2 = (byte) m_vInputStream.m_vFileStream.ReadByte();
	        m_iByte3 = (byte) m_vInputStream.m_vFileStream.ReadByte();
	        m_iByte4 = (byte) m_vInputStream.m_vFileStream.ReadByte();
	        
	        // Big-endian order, so bytes 00 00 01 02 give 258, and a first byte of 0x80 or above
	        // gives a negative int.
	        return ((m_iByte1 << 24) + (m_iByte2 << 16) + (m_iByte3 << 8) + m_iByte4);
		}
	}
	
	public class InputStream 
	{
		public @FileStream m_vFileStream;
	
		public InputStream(string zLink)
		{
		    // For example, /txt/cf.lng opens /Application/resources/txt/cf.lng for reading.
		    m_vFileStream = @File.OpenRead("/Application/resources" + zLink);
		}
		
		public void close() {
	        m_vFileStream.Close();	        
	    }
		
		public void skip(int _iSkipBytes) {
			@FileStream a = m_vFileStream;
		    a.Position += _iSkipBytes;
		}		   
	}
}
