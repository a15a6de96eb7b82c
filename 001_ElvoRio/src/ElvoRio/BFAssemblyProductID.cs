/*
 * Marks assemblies with either a desktop product ID or a web assembly name and reads these marks
 * back through reflection. ReadDesktopAppProductID_ONLYINBFPUBLICDATACONSTRUCTOR returns a fixed
 * product ID in design mode or when ReadWebAppWebAssemblyNameDONOTUSE finds a web name. Otherwise
 * it returns the first loaded assembly's desktop product ID with that assembly's GuidAttribute
 * value. The web-name reader probes the stack-derived calling assembly, then the entry, executing
 * and all AppDomain assemblies, each probe swallowing its own failures so the next still runs.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;

using static ElvoRio.BFPublicEnums;

namespace ElvoRio
{
    /// <summary>
    /// AttributeUsage leaves AllowMultiple at its default of false, so an assembly carries at most
    /// one of these attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class BFAssemblyProductID : Attribute
    {
        internal BFProductID DesktopAppProductID { get; }
        internal WebAssemblyNameEnum WebAppWebAssemblyName { get; }

        /// <summary>
        /// Each constructor sets only one property and the other keeps its enum default; since NULL
        /// is the first member of WebAssemblyNameEnum, an assembly marked through this constructor
        /// reads as WebAssemblyNameEnum.NULL.
        /// </summary>
        public BFAssemblyProductID(BFProductID productID)
        {
            DesktopAppProductID = productID;
        }
        public BFAssemblyProductID(WebAssemblyNameEnum webAppWebAssemblyName)
        {
            WebAppWebAssemblyName = webAppWebAssemblyName;
        }

        internal static BFProductID ReadDesktopAppProductID_ONLYINBFPUBLICDATACONSTRUCTOR(out string debug, out Guid assemblyID)
        {
            try
            {
                // Need to ensure we check if this is designmode since this is called in railcontroller --> bfpublicdata --> bflicensemanager..
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    // Both out parameters must be assigned on every path, so each early return
                    // sets debug to its reason and assemblyID to Guid.Empty.
                    debug = "IsDesignMode";
                    assemblyID = Guid.Empty;
                    return BFProductID.DONOTUSE_LMTest_DONOTUSE;
                }

                // We have to use enum, not productid. This is because some assemblies with different names MUST resolve to the same productID. Example: LicenseManagerTools and LicenseManagerToolsMasters.
                if (ReadWebAppWebAssemblyNameDONOTUSE(out string webAssemblyNameMethod) != WebAssemblyNameEnum.NULL)
                {
                    // debug records which probe found the web name, for example
                    // "WebMode:EntryAssembly".
                    debug = "WebMode:" + webAssemblyNameMethod;
                    assemblyID = Guid.Empty;
                    return BFProductID.DONOTUSE_LMTest_DONOTUSE;
                }

                // From here debug gains one line per scanned assembly, so a NULL result comes back
                // with a list of every assembly that was checked.
                debug = "";

                // https://stackoverflow.com/questions/31112651/read-product-name-from-assembly
                var appDomainAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var assembly in appDomainAssemblies)
                {
                    debug += assembly.ToString() + Environment.NewLine;

                    var productAttributes = assembly.GetCustomAttributes();
                    var productAttribute = productAttributes.OfType<BFAssemblyProductID>().SingleOrDefault(); // This will search until single assembly has been found.
                    // The first assembly in GetAssemblies order whose desktop product ID is not
                    // NULL wins, and its GuidAttribute, if any, becomes assemblyID.
                    if (productAttribute != null && productAttribute.DesktopAppProductID != BFProductID.NULL)
                    {
                        assemblyID = ReadWebAppWebAssemblyIDParseAssemblyDONOTUSE(assembly);
                        return productAttribute.DesktopAppProductID;
                    }
                }

                // No loaded assembly carries a desktop product ID.
                assemblyID = Guid.Empty;
                return BFProductID.NULL;
            }
            catch (Exception ex)
            {
                // LICENSE MANAGER TOOLS THROWS THIS!!!
                throw new Exception("Attribute Missing: " + nameof(BFAssemblyProductID) + ". [" + ex.Message + "]");
            }
        }

        /// <summary>
        /// Web application names for the attribute's second constructor; NULL, as value 0, means no
        /// web name.
        /// </summary>
        public enum WebAssemblyNameEnum
        {
            NULL,
            Admin,
            PelroRa,
            PelroRaAPI,
            PelroRaDownload,
            PelroRaUpdate,
            CheckCentral,
            CheckCentralAPI,
            CheckCentralInternal,
            CheckCentralMailServer,
            CheckCentralMailServerWorker,
            CheckCentralMailServerService,
            CheckCentralMailService,
            CheckCentralTest,
            CheckCentralUpdate,
            CheckErrorMessages,
            ClipboardFusion,
            ClipboardFusionAPI,
            CurrencyUpdate,
            DisplayFusion,
            DumpToDev,
            EmptyFolderDelete,
            FileSeek,
            FreeSpaceCheck,
            iTunesFusion,
            LicenseManagerTest,
            LicenseManagerTools,
            LicenseManagerToolsMasters,
            LogFusion,
            ProcessEmails,
            ProcessInactiveKeys,
            CloudShow,
            CloudShowAPI,
            CloudShowPush,
            CloudShowUpdate,
            PushNotificationService,
            ServerReboot,
            SpaceCleaner,
            TrayStatus,
            VoiceBot,
            WallpaperFusion,
            WallpaperFusionAPI,
            WallpaperFusionCategoryImages,
            WallpaperFusionResolutionCheck,
            WallpaperFusionUpdate,
            WebDeploy,
            WebPing,
        }

        /// <summary>
        /// Probes run in a fixed order and the first non-NULL result wins, with methodUsed naming
        /// the probe; if all yield NULL methodUsed is empty, and only an exception escaping the
        /// inner handlers sets it to "Error".
        /// </summary>
        internal static WebAssemblyNameEnum ReadWebAppWebAssemblyNameDONOTUSE(out string methodUsed)
        {
            try
            {
                try
                {
                    // The stack walk can return null, which the parser maps to NULL so the next
                    // probe runs.
                    var callingAssembly = ReadWebAppWebAssemblyNameGetAssemblyDONOTUSE();
                    var asm = ReadWebAppWebAssemblyNameParseAssemblyDONOTUSE(callingAssembly);
                    if (asm != WebAssemblyNameEnum.NULL)
                    {
                        methodUsed = "CallingAssembly";
                        return asm;
                    }
                }
                catch { }

                try
                {
                    // GetEntryAssembly can return null, for example when called from unmanaged
                    // code; the parser returns NULL for that case.
                    var asm = ReadWebAppWebAssemblyNameParseAssemblyDONOTUSE(Assembly.GetEntryAssembly());
                    if (asm != WebAssemblyNameEnum.NULL)
                    {
                        methodUsed = "EntryAssembly";
                        return asm;
                    }
                }
                catch { }

                try
                {
                    // GetExecutingAssembly gives the assembly that contains this code.
                    var asm = ReadWebAppWebAssemblyNameParseAssemblyDONOTUSE(Assembly.GetExecutingAssembly());
                    if (asm != WebAssemblyNameEnum.NULL)
                    {
                        methodUsed = "ExecutingAssembly";
                        return asm;
                    }
                }
                catch { }

                // Fall back. This also loops all the way until a valid one is found.
                try
                {
                    // Last resort: every loaded assembly is parsed in turn, and an exception on
                    // one assembly skips only that assembly.
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (var assembly in assemblies)
                    {
                        try
                        {
                            var asm = ReadWebAppWebAssemblyNameParseAssemblyDONOTUSE(assembly);
                            if (asm != WebAssemblyNameEnum.NULL)
                            {
                                // methodUsed names the matching assembly through
                                // BFFormat.FormatUnknownType.
                                methodUsed = "Assembly:" + BFFormat.FormatUnknownType(assembly);
                                return asm;
                            }
                        }
                        catch { }
                    }
                }
                catch { }

                methodUsed = "";
                return WebAssemblyNameEnum.NULL;
            }
            catch
            {
                methodUsed = "Error";
                return WebAssemblyNameEnum.NULL;
            }
        }

        /// <summary>
        /// Scans all attributes on the assembly, inherited ones included, and returns the first web
        /// name that is neither NULL nor LicenseManagerTools; LicenseManagerToolsMasters is a
        /// separate member and is returned as it stands.
        /// </summary>
        private static WebAssemblyNameEnum ReadWebAppWebAssemblyNameParseAssemblyDONOTUSE(Assembly assembly)
        {
            if (assembly == null)
            {
                return WebAssemblyNameEnum.NULL;
            }

            var attributes = assembly.GetCustomAttributes(true);

            foreach (var attribute in attributes)
            {
                if (attribute is BFAssemblyProductID)
                {
                    // WebAssemblyNameEnum

                    var nameEnum = (attribute as BFAssemblyProductID)?.WebAppWebAssemblyName ?? WebAssemblyNameEnum.NULL;

                    switch (nameEnum)
                    {
                        // If we found LicenseManagerTools, then we check the next attribute instead.
                        case WebAssemblyNameEnum.NULL:
                        case WebAssemblyNameEnum.LicenseManagerTools:
                            // Contune looking for a version with an actual app name.
                            continue;

                        default:
                            return nameEnum;
                    }

                }
            }

            // No match. Perhaps this is a desktop based / public streams application.
            return WebAssemblyNameEnum.NULL;
        }
        /// <summary>
        /// Returns the first GuidAttribute's string converted by BFConvert.ToGuid, or Guid.Empty
        /// when the assembly is null, has no such attribute, or reading throws; a thrown exception
        /// is also logged.
        /// </summary>
        private static Guid ReadWebAppWebAssemblyIDParseAssemblyDONOTUSE(Assembly assembly)
        {
            try
            {
                if (assembly == null)
                {
                    return Guid.Empty;
                }

                foreach (object attr in assembly.GetCustomAttributes(true))
                {
                    if (attr is GuidAttribute guidAttribute)
                    {
                        return BFConvert.ToGuid(guidAttribute.Value);
                    }
                }

                return Guid.Empty;
            }
            catch (Exception ex)
            {
                BFLog.Write(nameof(BFAssemblyProductID), "ReadWebAppWebAssemblyIDParseAssembly", ex);
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Walks the current call stack and returns the first frame's assembly that is not
        /// ElvoRio, LicenseManagerTools or a System.* assembly. The prefixes include the comma
        /// from the full name, so "ElvoRio," does not skip assemblies such as "ElvoRioExtra".
        /// Returns null on a null frame, when nothing matches, or on error.
        /// </summary>
        private static Assembly ReadWebAppWebAssemblyNameGetAssemblyDONOTUSE()
        {
            try
            {
                // A new StackTrace captures the current thread's frames at this point, beginning
                // with this method itself.
                var trace = new System.Diagnostics.StackTrace();

                for (int i = 0; i < trace.FrameCount; i++)
                {
                    var frame = trace.GetFrame(i);
                    if (frame == null)
                    {
                        return null;
                    }

                    // Frames whose method or declaring type cannot be resolved are skipped rather
                    // than ending the walk.
                    var assembly = frame.GetMethod()?.DeclaringType?.Assembly;
                    if (assembly == null) { continue; }

                    if (assembly.FullName == null) { continue; }

                    if (assembly.FullName.StartsWithOrdinalIgnoreCase("ElvoRio,")) { continue; }
                    if (assembly.FullName.StartsWithOrdinalIgnoreCase("LicenseManagerTools,")) { continue; }
                    if (assembly.FullName.StartsWithOrdinalIgnoreCase("System.")) { continue; }

                    return assembly;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
