using UnityEngine;

public class PNG : MonoBehaviour {

	static public uint[] crc_table;
	
	/// <summary>
	/// Builds the standard reflected CRC-32 table with polynomial 0xEDB88320. It is rebuilt on
	/// every correctCRCsInPNG call.
	/// </summary>
	public static void make_crc_table() {
		crc_table = new uint[256];
		for (int n = 0; n < 256; n++) {
			uint c = (uint) n;
			for (int k = 0; k < 8; k++) {
				if ((c & 1)==1) {
					c = 0xedb88320U ^ (c >> 1);
				} else {
					c = c >> 1;
				}
			}
			crc_table[n] = c;
		}
	}
	
	public static uint update_crc(uint crc,byte[] buffor,int offset,int len) {
		uint c = crc;
		for (int n = len; n>0;n--) {
			uint curp = (uint) (buffor[len-n+offset]);
			c = crc_table[ (c ^ curp) & 0xff] ^ (c >> 8);
		}
		return c;
	}

	
	/// <summary>
	/// Walks the chunks after the 8 byte signature, where each chunk is a 4 byte big-endian length,
	/// a 4 byte type, the data, and a 4 byte CRC. The CRC covers the type and data, and is
	/// rewritten in place. It assumes each length fits inside the buffer.
	/// </summary>
	public static void correctCRCsInPNG(byte[] PNG_FILE)
	{
		int i=8;
	
		make_crc_table();
		while(i < PNG_FILE.Length)
		{
			int j=0;
			
			for(int n=0; n<4; n++)
			{
				j+=  PNG_FILE[i+n]  <<  ( (8*(3-n)) & 0xff )   ; 
			}

			uint crc=0;
			// The CRC starts at all ones and is inverted at the end, as PNG requires.
			crc = update_crc(0xffffffffu,PNG_FILE,i+4,(4));
			crc = update_crc(crc,PNG_FILE,i+8,j);
			crc^= 0xffffffffu;					
			PNG_FILE[i+(4)+(4)+j] = (byte)((crc>>24)&0xff);
			PNG_FILE[i+(4)+(4)+j+1] = (byte)((crc>>16)&0xff);
			PNG_FILE[i+(4)+(4)+j+2] = (byte)((crc>>8)&0xff);
			PNG_FILE[i+(4)+(4)+j+3] = (byte)((crc)&0xff);
			
			i+=8+j+4;
		}
	}
	
	//my encode to png - because some versions of unity can write corrupt crc'sthere is here
	public static byte[] IDEncodeToPNG(Texture2D texture)
	{
		byte[] buffor = texture.EncodeToPNG();
		//here is the problem - crc's are wrong and unity cannot read it! idiots!
		correctCRCsInPNG(buffor);
		return buffor;
	}
}
