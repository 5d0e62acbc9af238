/*
 * Joins a FILE_HEADER and a CMD_NORRAVIO_CONFIGURATION into one image. It writes the 30-byte
 * header, then the 52-byte command record, and returns 82 at the default sizes.
 */
using CSUtilities.Converter;
using System.IO;

namespace TorvaLor
{
	class NORRAVIO_CONFIGURATION:CfgStruct
	{
     public FILE_HEADER fileHeader;
	 public CMD_NORRAVIO_CONFIGURATION NorravioConfig;

	 public int WriteToMemStream(ref MemoryStream ms)
	 {
		 int i = 0;

		 // Header first: the order here fixes each record's offset in the stream.
		 i += fileHeader.WriteToMemStream(ref ms);
		 i += NorravioConfig.WriteToMemStream(ref ms);
		 return i;
	 }

     public NORRAVIO_CONFIGURATION()
         : base()
     {
         fileHeader = new FILE_HEADER();
         NorravioConfig = new CMD_NORRAVIO_CONFIGURATION();
     }
	}
}
