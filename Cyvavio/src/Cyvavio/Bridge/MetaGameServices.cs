/*
 * Bridges native DriveEngine calls for item-bay descriptors and the resources path, and builds
 * resource-cache keys for vehicle images and logos. Image keys take the form folder/file: the
 * folder is the vehicle's asset name, and the file is its base image name plus side and size
 * suffixes. When ResourceCache holds no object under that key, a key into the placeholder folder
 * is returned instead. Bay names come back in a length-prefixed UTF-8 buffer, which is created,
 * sized by PStringReserve and then decoded after the native call, in that order.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Cyvavio.Models;

namespace Cyvavio.Bridge {
  internal static class MetaGameServices {
    [DllImport("DriveEngine", EntryPoint = "MetaGameServiceGetVehicleItemBayDescriptor")]
    private static extern bool MetaGameServiceGetVehicleItemBayDescriptor(byte vehicleType, byte itemBayId, byte[] name, out int capacity);

    public const int MAX_MAPFILE_NAME_LENGTH = 50;     // max of 50 characters
    public const int MAX_MAPFILE_ARRAY_LENGTH = 128;   // max of 128 items

    [DllImport("DriveEngine", EntryPoint="NativeGetResourcesPath")]
    private static extern uint NativeGetResourcesPath(StringBuilder resourcesPath, uint arraySize);

    /// <summary>
    /// Base name B with Right gives "B-right-720". Large and Small share the "-720" suffix, and any
    /// other enum value yields an empty string.
    /// </summary>
    private static string GetVehicleImageUnityFileName( byte vehicleTypeId, VehicleImageType imageType, VehicleImageSize imageSize )
    {
      string baseFileName = Vehicle.GetVehicleType( vehicleTypeId ).image;
      DAS.Debug( "MetaGameServices.GetVehicleImageName", baseFileName );

      // determine the extension
      string imageTypeFileName;
      switch( imageType )
      {
      case VehicleImageType.Left: imageTypeFileName = "-left"; break;
      case VehicleImageType.Right: imageTypeFileName = "-right"; break;
      default: return string.Empty;
      }

      string imageSizeFileName;
      switch( imageSize )
      {
      case VehicleImageSize.Large: imageSizeFileName = "-" + "720"; break;
      case VehicleImageSize.Small: imageSizeFileName = "-" + "720"; break;
      default: return string.Empty;
      }

      return baseFileName + imageTypeFileName + imageSizeFileName;
    }

    /// <summary>
    /// Uses the same suffix rules under the base name "Placeholder"; the vehicle id does not affect
    /// the result.
    /// </summary>
    private static string GetVehiclePlaceholderImageFileName( byte vehicleTypeId, VehicleImageType imageType, VehicleImageSize imageSize )
    {
      string baseFileName = "Placeholder";
      string imageTypeFileName = string.Empty;
      string imageSizeFileName = string.Empty;

      DAS.Debug( "MetaGameServices.GetVehiclePlaceholderImageFileName", baseFileName );

      // determine the extension
      switch( imageType )
      {
      case VehicleImageType.Left: imageTypeFileName = "-left"; break;
      case VehicleImageType.Right: imageTypeFileName = "-right"; break;
      default: return string.Empty;
      }
      switch( imageSize )
      {
      case VehicleImageSize.Large: imageSizeFileName = "-" + "720"; break;
      case VehicleImageSize.Small: imageSizeFileName = "-" + "720"; break;
      default: return string.Empty;
      }
      return baseFileName + imageTypeFileName + imageSizeFileName;
    }

    private static string GetVehicleLogoUnityFileName( string vehicleAssetName )
    {
      return "ui_logo_" + vehicleAssetName;
    }

    /// <summary>
    /// An unrecognised type or size empties the file part, so "folder/" is tested and, if it is
    /// absent, the result is "placeholder/".
    /// </summary>
    public static string GetVehicleImageResourceKey( byte vehicleModelID, VehicleImageType imageType, VehicleImageSize imageSize )
    {
      string folder = Vehicle.GetVehicleImageAssetName( vehicleModelID );
      string file   = GetVehicleImageUnityFileName( vehicleModelID, imageType, imageSize );

      // default with the requested file and folder
      string assetfile       = folder + "/" + file;

      // if the requested file is not found, then use the placeholder
      if( !ResourceCache.sInstance.DoesResourceObjectExist( assetfile ) )
      {
        file       = GetVehiclePlaceholderImageFileName( vehicleModelID, imageType, imageSize );
        folder     = "placeholder";
        assetfile  = folder + "/" + file;
      }

      return assetfile;
    }

    /// <summary>
    /// There is no existence check here: asset name A always gives "A/ui_logo_A".
    /// </summary>
    public static string GetVehicleLogoResourceKey( byte vehicleModelID )
    {
      string folder = Vehicle.GetVehicleImageAssetName( vehicleModelID );
      string file   = GetVehicleLogoUnityFileName( folder );
      string assetfile = folder + "/" + file;

      return assetfile;
    }

    /// <summary>
    /// name stays null when the native call returns false; capacity is whatever the native side
    /// wrote to its out parameter.
    /// </summary>
    public static void GetVehicleItemBayDescriptor(byte vehicleType, byte itemBayId, out string name, out int capacity) {
      name = null;
      byte[] nameNative = PStringCreate();
      // Puts 30 in the low byte of the length field, so PStringReserve computes 30 + 2 = 32, which
      // is not above the default, and the 32-byte buffer goes out unresized.
      nameNative[0] = 30;
      PStringReserve(ref nameNative);

      if (MetaGameServiceGetVehicleItemBayDescriptor(vehicleType, itemBayId, nameNative, out capacity)) {
        name = PStringGetString(ref nameNative);
      }
    }

    private const int PStringDefaultLength     = 32;
    private const int PStringLengthFieldSize   = sizeof(ushort);

    // null terminated strings are a huge PITA to marshal one-way to native.
    // instead, we'll use this 'pascal string' format instead where the first 2 bytes are a ushort
    // of the length of the string and remaining bytes are UTF8 data
    private static byte[] PStringCreate() {
      return new byte[PStringDefaultLength];
    }

    /// <summary>
    /// The length is read little-endian: bytes 0x05, 0x01 give 0x0105 = 261. Buffers shorter than
    /// two bytes report zero.
    /// </summary>
    private static ushort PStringGetLength(ref byte[] pString) {
      if (pString.Length < PStringLengthFieldSize) {
        return 0;
      }
      return (ushort)(pString[1] << 8 | pString[0]);
    }

    /// <summary>
    /// Decodes that many bytes after the two-byte field, and returns an empty string rather than
    /// null for zero. A length beyond the buffer makes GetString throw.
    /// </summary>
    private static string PStringGetString(ref byte[] pString) {
      var length = PStringGetLength(ref pString);
      if (length > 0) {
        return Encoding.UTF8.GetString(pString, PStringLengthFieldSize, PStringGetLength(ref pString));
      }

      return string.Empty;
    }

    /// <summary>
    /// Grows the buffer but never shrinks it below the default: a declared length of 100 resizes it
    /// to 102 bytes.
    /// </summary>
    private static ushort PStringReserve(ref byte[] pString) {
      var desiredLength = PStringGetLength(ref pString);
      var desiredCapacity = (ushort)(desiredLength + PStringLengthFieldSize);
      if (desiredCapacity > PStringDefaultLength) {
        Array.Resize(ref pString, desiredCapacity);
      }

      return desiredCapacity;
    }

    /// <summary>
    /// Returns whatever text the 512-character builder holds after the native call; the native uint
    /// result is not used.
    /// </summary>
    public static string GetResourcesPath() {
      StringBuilder resourcesPath = StringUtils.GetNewStringBuilder( 512 );
      MetaGameServices.NativeGetResourcesPath( resourcesPath, 512u );

      return resourcesPath.ToString();
    }
  }
}
