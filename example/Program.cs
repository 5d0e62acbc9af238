// The library as a caller uses it: writes a configuration and loads its header back,
// encrypts a block, then copies the configuration and lists the folder.
using System;
using System.IO;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using TorvaLor;

if (args.Length < 4)
{
    Console.WriteLine("usage: dotnet run --project example -- <folder> <propertyID> <key hex> <block hex>");
    return 1;
}
string folder = args[0];
Directory.CreateDirectory(folder);

// 1. the configuration, written and loaded back
DateTime now = DateTime.Now;
NORRAVIO_CONFIGURATION cfg = new NORRAVIO_CONFIGURATION();
cfg.fileHeader = new FILE_HEADER();
cfg.fileHeader.ubFileType = (byte)CmdFileTypes.CONFIG;
cfg.fileHeader.dateOfFile = new M_UNIT_DATE(now);
cfg.fileHeader.timeOfFile = new M_UNIT_TIME_HHMMSS(now);
cfg.fileHeader.ubChecksumOfStruct = cfg.fileHeader.CheckSum();
cfg.NorravioConfig = new CMD_NORRAVIO_CONFIGURATION();
cfg.NorravioConfig.propertyID = ushort.Parse(args[1]);
cfg.NorravioConfig.dtDateTime = new M_UNIT_DATETIME(now);
cfg.NorravioConfig.Dst = new M_UNIT_DST();
cfg.NorravioConfig.expirationDate = new M_UNIT_DATETIME(now.AddYears(1));
cfg.NorravioConfig.ubChecksumOfStruct = cfg.NorravioConfig.CheckSum();

MemoryStream ms = new MemoryStream();
cfg.WriteToMemStream(ref ms);
string file = Path.Combine(folder, "CONFIG.LCF");
string error = FileUtilities.WriteFileFromMemStream(ms, file);
if (error != string.Empty)
{
    Console.WriteLine("writing " + file + " failed: " + error);
    return 1;
}
Console.WriteLine(file + ": " + new FileInfo(file).Length + " bytes, LoadFromFile answers " + new llLCFHeader().LoadFromFile(file));

// 2. the block, encrypted with the key
byte[] encrypted = null;
if (Tools.NORRAVIOEncryption.Encrypt(Tools.Convert.HexStringToByteArray(args[2]), Tools.Convert.HexStringToByteArray(args[3]), ref encrypted))
    Console.WriteLine("encrypted block: " + Convert.ToHexString(encrypted));
else
    Console.WriteLine("Encrypt refused the key or the block (each must be 16 bytes)");

// 3. the configuration copied, and the folder listed
string copy = Path.Combine(folder, "CONFIG-COPY.LCF");
new FileUtilities().CopyFile(file, copy, FileUtilities.CopyFileOptions.None, (state, total, done, msg) =>
{
    Console.WriteLine("copied " + done + " of " + total + " bytes");
    return FileActionEnum.Ready;
});
foreach (FileInfo fi in FileUtilities.GetDirectoryFileNames(folder, "*", false))
    Console.WriteLine(fi.Name + "  " + fi.Length + " bytes");
return 0;
