/*
 * Declares managed entry points for a native library, grouped under headings for axes, focus,
 * filters, shutters, lenses, lamps and similar devices. Every member is a static extern P/Invoke
 * stub that forwards its arguments to the export of the same name in the DLL named in its
 * DllImport attribute, and returns that export's int result unchanged. No managed logic,
 * validation or state sits between the caller and the library, so any state lives on the native
 * side. Values go in as by-value ints, doubles and small unsigned words. They come back through
 * out parameters, caller-allocated arrays and StringBuilder buffers that the marshaler fills after
 * the call. Each call blocks the calling thread until the native function returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace OasisLib
{
    /// <summary>
    /// The class has no fields and no instance members, so callers use the static methods directly.
    /// The runtime loads the DLL on the first call to any of them and binds each export by its
    /// method name on that method's first call. A missing DLL or export therefore shows up as
    /// DllNotFoundException or EntryPointNotFoundException only when that call is made, not at
    /// startup.
    /// </summary>
    public class Oasis
    {
        // Fonctions de base...
        [DllImport("oasis4i.dll")]
        public static extern int OI_Open();

        /// <summary>
        /// None of these declarations sets SetLastError, so Marshal.GetLastWin32Error after a call
        /// reports nothing about it. The int return value and the details read back through
        /// OI_GetLastError are the only error channels.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_Close();

        /// <summary>
        /// iReserved is forwarded by value exactly as given. The managed side adds no default or
        /// check for it, the same as for every other by-value argument in the class.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_OpenEx(int iReserved);

        [DllImport("oasis4i.dll")]
        public static extern int OI_CloseEx();

        /// <summary>
        /// An out int hands the native code the address of a 4-byte variable. C# treats that
        /// variable as assigned once the call returns even if the library never wrote it, so check
        /// the int return code before trusting bOpen.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDriverOpen(out int bOpen);

        /// <summary>
        /// pnUsers arrives as a signed 32-bit int. The marshaler does no range check, so whatever
        /// the library writes reaches the caller as-is.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUseCount(out int pnUsers);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetHardwareMode(int nMode);

        /// <summary>
        /// The setter and getter pass the same int width in both directions, so a mode read back
        /// here can be handed straight to OI_SetHardwareMode.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetHardwareMode(out int pnMode);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoFocusHWMode(int nMode);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoFocusHWMode(out int pnMode);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAFFitted(out int pbFitted);

        /// <summary>
        /// lpdwHWState is unsigned 32-bit, so a set top bit reads as a large positive number:
        /// 0x80000000 arrives as 2147483648, where an int would have shown -2147483648.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadPCBStatus(out uint lpdwHWState);

        /// <summary>
        /// An array that receives all the extended status words of the card.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadPCBStatusEx(ushort[] lpwExtendStatusWords);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadPCBType(out int pnType);

        /// <summary>
        /// nCard, like every index argument in the class, is not range-checked in managed code. An
        /// out-of-range card reaches the library unchanged, and only the return code can report it.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetCardType(int nCard, out int pnType);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetCardAxisCount(int nCard, out int pnAxisCount);

        /// <summary>
        /// dTempC receives an 8-byte IEEE double written through the pointer the marshaler passes.
        /// No unit conversion happens on the managed side.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadPCBTemperature(out double dTempC);

        /// <summary>
        /// An array that receives a value for each ADC channel of the card.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadADCValues(ushort[] pwValArray);

        /// <summary>
        /// nComponent and nControl are plain ints. The class declares no constants for them, so
        /// their numeric meanings come only from the native library.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_Configure(int nComponent, int nControl);

        /// <summary>
        /// The setting comes back through pnControl, which keeps it separate from the int return.
        /// Every getter in the class splits value and return code the same way.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetConfiguration(int nComponent, out int pnControl);

        [DllImport("oasis4i.dll")]
        public static extern int OI_OpenComponent(int nComponent);

        [DllImport("oasis4i.dll")]
        public static extern int OI_CloseComponent(int nComponent);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetComponentStatus(int nComponent, out uint lpdwStatus);

        /// <summary>
        /// With UnmanagedType.LPStr, the marshaler allocates a native ANSI buffer sized from the
        /// StringBuilder's capacity, lets the library write into it, then copies the text up to the
        /// first null back into the builder. nNameLen travels separately, so pass the builder's
        /// Capacity, for example new StringBuilder(256) with 256, so the stated length never
        /// exceeds the real buffer.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetComponentName(int nComponent, [MarshalAs(UnmanagedType.LPStr)] StringBuilder lpszName, int nNameLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_InitComponent(int nComponent);

        /// <summary>
        /// pnCount gives how many controllers nComponent has, the bound for nIndex in
        /// OI_GetControllerName and OI_GetControllerID. These signatures do not say whether the
        /// index starts at 0 or 1.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAvailControllerCount(int nComponent, out int pnCount);

        /// <summary>
        /// Two results come back at once: the name through the ANSI buffer and the controller's ID
        /// through pnID. That ID, not nIndex, is what OI_SetControllerNameByID and
        /// OI_GetControllerCapabilities take.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetControllerName(int nComponent, int nIndex, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szName, int nStringLen, out int pnID);

        /// <summary>
        /// Here the StringBuilder carries input only. Its text is converted to the system ANSI code
        /// page before the call, and with the default best-fit mapping, characters that code page
        /// lacks arrive as substitutes such as '?'.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetControllerNameByID(int nComponent, int nID, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szName);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetControllerID(int nComponent, int nIndex, out int pnID);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetControllerCapabilities(int nComponent, int nID, out int nCapabilities);

        /// <summary>
        /// Parameters with a b prefix are passed as 4-byte ints, the width of a Win32 BOOL, rather
        /// than as C# bool. No bool marshaling rule applies, and the int is passed unchanged.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoOpenExtDevice(int bAutoOpen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoOpenExtDevice(out int lpbAutoOpen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_OpenExtDevice(int iReserved);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDefaultWaitCursorEnabled(int bEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDefaultWaitCursorEnabled(out int pbEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ResetHardware();

        /// <summary>
        /// pwCheckSum is a 16-bit unsigned word ranging from 0 to 65535. Widening it to int keeps
        /// that range, while casting it to short would turn 65535 into -1.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFlashCheckSum(out ushort pwCheckSum);

        [DllImport("oasis4i.dll")]
        public static extern int OI_EnableMotorPower(int XYEnabled, int ZFEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_EnableMotorPowerEx(out ushort pwMotors);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPitchFromFlashXYZ();

        [DllImport("oasis4i.dll")]
        public static extern int OI_FlashReadAxisPitch(int AxisID, out double pdPitchMM);

        /// <summary>
        /// dwMSecs is unsigned 32-bit, from 0 to 4294967295. An int needs a cast, and an unchecked
        /// cast of -1 becomes 4294967295, the largest delay the parameter can carry.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAHMDelay(uint dwMSecs);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAHMDelay(out uint lpdwMSecs);

        /// <summary>
        /// IntPtr is passed as a pointer-sized value, 4 bytes in a 32-bit process and 8 in a 64-bit
        /// one. The runtime neither marshals nor keeps alive the memory it points to, so the caller
        /// must keep that memory valid for as long as the library may use it. IntPtr.Zero passes a
        /// null pointer.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAHMRootUnit(IntPtr pRootUnit, int iFlags);

        /// <summary>
        /// pnFound gives the number of cards, the bound for the nCard values passed to
        /// OI_SelectCard, OI_ReadCardStatus and the Ex calls.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_CountCards(out int pnFound);

        /// <summary>
        /// Calls without an nCard argument, such as OI_MoveAxis, get no card number from managed
        /// code, while the Ex variants pass it explicitly. Code that mixes the two must track which
        /// card each call addresses.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SelectCard(int nCard);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetSelectedCard(out int pnCard);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadCardStatus(int nCard, out uint lpdwStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetMultiAxisMode(int nMode);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetMultiAxisMode(out int pnMode);

        /// <summary>
        /// The same buffer rule as the other string getters applies: nStringLen should equal the
        /// builder's capacity, and the text comes back converted from the ANSI code page.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDriverVersion([MarshalAs(UnmanagedType.LPStr)] StringBuilder szVersion, int nStringLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadPCBID([MarshalAs(UnmanagedType.LPStr)] StringBuilder szIDBuffer, int nStringLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadPCBVersion([MarshalAs(UnmanagedType.LPStr)] StringBuilder szVersion, int nStringLen);

        /// <summary>
        /// nCard picks the card whose serial number is read, unlike OI_ReadPCBID and
        /// OI_ReadPCBVersion, which take no card argument.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadSerialNum(int nCard, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szSerialNum, int nStringLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadPCBName(int nCard, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szName, int nStringLen);

        // Axe motorises gestion base
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetTotalAxisCount(out int pnAxisCount);

        /// <summary>
        /// AxisID is a plain int forwarded unchanged. OI_GetTotalAxisCount or OI_GetCardAxisCount
        /// gives a count to check it against before the call.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisEnabled(int AxisID, out int pbEnabled);

        /// <summary>
        /// The P/Invoke call is synchronous: the calling thread stays inside the native function
        /// until it returns. Whatever nWait selects, any waiting the library does blocks that
        /// thread, for example a UI thread.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveAxis(int AxisID, double dValue, int nWait);

        /// <summary>
        /// pdValue is a double, while OI_ReadAxisAbs reports the same axis through an int. The two
        /// readers' results are not interchangeable without a conversion.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadAxis(int AxisID, out double pdValue);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisRange(int AxisID, out double pdMin, out double pdMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisStepSize(int AxisID, double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisStepSize(int AxisID, out double pdStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisBacklash(int AxisID, int bEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisBacklash(int AxisID, out int pbEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisType(int AxisID, out int pnType);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisType(int AxisID, int nType);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisCruise(int AxisID, out int pnCruise);

        /// <summary>
        /// Cruise, sense and ramp are set one axis at a time here, while OI_SetCruiseXY and similar
        /// calls take one argument per axis. Both forms forward plain ints.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisCruise(int AxisID, int nCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisSense(int AxisID, out int pnSense);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisSense(int AxisID, int nSense);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisRamp(int AxisID, out int pnRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisRamp(int AxisID, int nRamp);

        /// <summary>
        /// nSpeed is a signed int, so negative values pass through unchanged. The marshaler does no
        /// clamping.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_DriveAxisContinuous(int AxisID, int nSpeed);

        /// <summary>
        /// StepAxis and MoveAxis share one signature, so swapping them compiles without complaint.
        /// Only the export name decides which native routine runs.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_StepAxis(int AxisID, double dValue, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisInitMethod(int AxisID, int nMethod);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisInitMethod(int AxisID, out int pnMethod);

        /// <summary>
        /// Both limits come back in one call through two separate 4-byte ints, negative first, then
        /// positive. Swapping the out arguments compiles but swaps their meaning.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadAxisAtLimit(int AxisID, out int pbAtNegLimit, out int pbAtPosLimit);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadAxisMoving(int AxisID, out int pbIsMoving);

        /// <summary>
        /// lpwStatus is a 16-bit unsigned word, so bit 15 reads as 32768 rather than as a negative
        /// number.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadAxisStatus(int AxisID, out ushort lpwStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisToDefaults(int AxisID);

        /// <summary>
        /// wIndex is 16-bit unsigned, so an int index needs a cast. An unchecked cast of 70000
        /// wraps to 4464, which is 70000 minus 65536, and silently asks for a different entry.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadAxisRampValue(int AxisID, ushort wIndex, out ushort lpwInterval, out ushort lpwStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_HaltAxis(int AxisID);

        /// <summary>
        /// lpdwValue is unsigned 32-bit. Values above 2147483647 turn negative if cast to int:
        /// 3000000000 becomes -1294967296.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisMaxMove(int AxisID, out uint lpdwValue);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisStepsPerRev(int AxisID, out uint lpdwStepsPerRev);

        /// <summary>
        /// lPos is the driver's 32-bit long, so it is a C# int.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveAxisAbs(int AxisID, int lPos, int nWait);

        /// <summary>
        /// lSteps is the driver's 32-bit long, so it is a C# int.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_StepAxisAbs(int AxisID, int lSteps, int nWait);

        /// <summary>
        /// plPos is a signed 32-bit int, while OI_StepAxis_Abs takes a uint. An unchecked cast
        /// converts between the two without changing the bits.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadAxisAbs(int AxisID, out int plPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisRangeAbs(int AxisID, out int plMin, out int plMax);

        /// <summary>
        /// The call blocks the calling thread until the native function returns. There is no
        /// managed timeout or cancellation around it.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForAxisStopped(int AxisID);

        /// <summary>
        /// Travel is given as a min and max pair of doubles. The managed side does not check that
        /// dMin is below dMax.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisTravel(int AxisID, double dMin, double dMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisTravel(int AxisID, out double pdMin, out double pdMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_InitAxisByLimits(int AxisID, out double pdMin, out double pdMax);

        /// <summary>
        /// The pitch parameters carry MM in their names. The marshaler passes the double untouched,
        /// so any unit conversion is the caller's job.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisPitch(int AxisID, double dPitchMM);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisPitch(int AxisID, out double pdPitchMM);

        [DllImport("oasis4i.dll")]
        public static extern int OI_LookupAxisSpeed(int AxisID, int nCruise, out double pdSpeed);

        /// <summary>
        /// The Ex variants put nCard ahead of AxisID. Both are ints, so swapping them compiles but
        /// addresses a different card and axis.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveAxisEx(int nCard, int AxisID, double dValue, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadAxisEx(int nCard, int AxisID, out double pdValue);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepAxisEx(int nCard, int AxisID, double dValue, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadAxisStatusEx(int nCard, int AxisID, out ushort lpwStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_DriveAxisContinuousEx(int nCard, int AxisID, int nSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForAxisStoppedEx(int nCard, int AxisID);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisPitchEx(int nCard, int AxisID, double dPitchMM);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisPitchEx(int nCard, int AxisID, out double pdPitchMM);

        [DllImport("oasis4i.dll")]
        public static extern int OI_HaltAxisEx(int nCard, int AxisID);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisCruiseEx(int nCard, int AxisID, out int pnCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisCruiseEx(int nCard, int AxisID, int nCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisRampEx(int nCard, int AxisID, out int pnRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisRampEx(int nCard, int AxisID, int nRamp);

        /// <summary>
        /// lSteps is a 32-bit C# int, the same as in OI_StepAxisAbs.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_StepAxisAbsEx(int nCard, int AxisID, int lSteps, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_InitAxisToHome(int AxisID);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisHomeInfo(int AxisID, out double pUnitsPerRev);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ClearAxisHome(int AxisID);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadAxisHome(int AxisID, out int lpbHomeFound, out double pdHomeLeft, out double pdHomeRight);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisEncoderFitted(int AxisID, out int lpbFitted);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisEncoderEnabled(int AxisID, out int lpbEnabled, out int lpbAutoCorrect);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAxisEncoderEnabled(int AxisID, int bEnabled, int bAutoCorrect);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAxisEncoderStepSize(int AxisID, out double pdMicrons);

        /// <summary>
        /// Enable flags and tolerances alternate, X then Y. All four are ints, so argument order is
        /// the only thing that separates a flag from a tolerance.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetEncoderEnabledXY(int bEnabledX, int nTolX, int bEnabledY, int nTolY);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetEncoderEnabledXY(out int pbEnabledX, out int pnTolX, out int pbEnabledY, out int pnTolY);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetEncoderEnabledZ(int bEnabled, int nTol);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetEncoderEnabledZ(out int pbEnabled, out int pnTol);

        /// <summary>
        /// Ten arguments mix 16-bit and 32-bit unsigned values. The marshaler takes their order and
        /// widths on trust, so swapping a ushort and a uint compiles but delivers values to the
        /// wrong native parameters.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetEncoderModule(ushort wOutputPulseWidth_usec, ushort wComparitor1On, uint dwComparitor1Value, ushort wComparitor2On, uint dwComparitor2Value, ushort wReserved, uint dwReserved, ushort wReserved2, uint dwReserved2, ushort wOptions);

        /// <summary>
        /// Seven values come back in one call with mixed 16-bit and 32-bit widths. Their order is
        /// not the argument order of OI_SetEncoderModule: here the options word comes second and
        /// the pulse width third.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadEncoderModule(out ushort pwInfo, out ushort pwOptions, out ushort pwOutputPulseWidth_usec, out uint pdwComparitor1, out uint pdwComparitor2, out uint pdwReserved, out uint pdwReserved2);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadEncoderValues(out double pdX, out double pdY, out double pdZ, out double pdF);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetEncoderClosedLoopResponseXYZ(int nResponseX, int nResponseY, int nResponseZ);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetEncoderClosedLoopResponseXYZ(out int pnResponseX, out int pnResponseY, out int pnResponseZ);

        // Axe XYZ, mouvements
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPositionXYZ(double XPos, double YPos, double ZPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToXYZ(double dX, double dY, double dZ, int nWait);

        /// <summary>
        /// The signature is identical to OI_MoveToXYZ, so only the export name selects the _Auto
        /// routine.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToXYZ_Auto(double dX, double dY, double dZ, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadXYZ(out double pdX, out double pdY, out double pdZ);

        /// <summary>
        /// This takes one int per axis, while OI_WaitForStoppedXY and OI_WaitForStoppedZ take none.
        /// The caller is blocked until the native side returns.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForStoppedXYZ(int xstop, int ystop, int zstop);

        [DllImport("oasis4i.dll")]
        public static extern int OI_DriveContinuousXYZ(int nXSpeed, int nYSpeed, int nZSpeed);

        /// <summary>
        /// Each axis yields a 32-bit step count followed by a 16-bit word, in X, Y, Z order, six
        /// out parameters in all.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadMaxMoveXYZ(out uint lpdwXSteps, out ushort lpwXDecel, out uint lpdwYSteps, out ushort lpwYDecel, out uint lpdwZSteps, out ushort lpwZDecel);

        /// <summary>
        /// Takes a uint step count, while OI_StepAxisAbs takes a signed 32-bit int.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_StepAxis_Abs(int AxisID, uint dwSteps, int nWait);

        /// <summary>
        /// Each step argument is the driver's 32-bit long, so it is a C# int.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_StepXYZF_Abs(int XStep, int YStep, int ZStep, int FStep, int nWait);

        /// <summary>
        /// The four positions arrive as uint, while OI_StepXYZF_Abs takes signed ints. A read value
        /// of 3000000000 passed back with an unchecked cast becomes -1294967296, the same bits
        /// reinterpreted.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadXYZF_Abs(out uint pdwX, out uint pdwY, out uint pdwZ, out uint pdwF);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToXYZ_Triggered(double dX, double dY, double dZ, int nSyncSource, int nSyncPolarity);

        // Axe XY
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitializeXY();

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPositionXY(double dX, double dY);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetOriginXY();

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadXY(out double pdX, out double pdY);

        /// <summary>
        /// iWait plays the role nWait plays elsewhere. The spelling differs, but both are plain
        /// ints forwarded unchanged.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToXY(double dX, double dY, int iWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepXY(double dXStep, double dYStep, int iWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepX(double dXStep, int iWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepY(double dYStep, int iWait);

        /// <summary>
        /// Each axis gets its own 16-bit status word, the same width OI_ReadAxisStatus returns for
        /// a single axis.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadStatusXY(out ushort lpwXStatus, out ushort lpwYStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPitchXY(out double pdXPitch, out double pdYPitch);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPitchXY(double dXPitchMM, double dYPitchMM);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetRampXY(int nXRamp, int nYRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetRampXY(out int pnXRamp, out int pnYRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetCruiseXY(int nXCruise, int nYCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetCruiseXY(out int pnXCruise, out int pnYCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDriveSenseXY(int nXDir, int nYDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDriveSenseXY(out int pnXDir, out int pnYDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_DriveContinuousXY(int nXSpeed, int nYSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_HaltXY();

        /// <summary>
        /// The order is XMin, XMax, YMin, YMax, all doubles. OI_DefineUserLimitsXY instead puts an
        /// int enable flag before each bound, so the two argument lists are not interchangeable.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetUserLimitsXY(double dXMin, double dXMax, double dYMin, double dYMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUserLimitsXY(out double pdXMin, out double pdXMax, out double pdYMin, out double pdYMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadLimitAlarmsXY(out int XNeg, out int xpos, out int YNeg, out int ypos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetSpeedXY(out double pdXSpeed, out double pdYSpeed);

        /// <summary>
        /// nFlags travels as an int beside the two speeds. Its values are defined only by the
        /// native library.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SelectSpeedXY(double dXmmPerSec, double dYmmPerSec, int nFlags);

        [DllImport("oasis4i.dll")]
        public static extern int OI_LookupSpeedXY(int nXCruise, int nYCruise, out double pdXSpeed, out double pdYSpeed);

        /// <summary>
        /// Besides the four travel bounds, a fifth int-sized value comes back through fInit, placed
        /// after the bounds.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFullTravelXY(out double pdXMin, out double pdXMax, out double pdYMin, out double pdYMax, out int fInit);

        [DllImport("oasis4i.dll")]
        public static extern int OI_DriveToLimitsXY(int nXLimitID, int nYLimitID, int nWait);

        /// <summary>
        /// The four flags follow the order XMin, XMax, YMin, YMax, matching the bound order of
        /// OI_SetUserLimitsXY.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetUserLimitsEnabledXY(int bXMinEnabled, int bXMaxEnabled, int bYMinEnabled, int bYMaxEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUserLimitsEnabledXY(out int pbXMinEnabled, out int pbXMaxEnabled, out int pbYMinEnabled, out int pbYMaxEnabled);

        /// <summary>
        /// Each bound is preceded by its own int flag, eight arguments in all, so a flag and a
        /// bound can never be swapped without a type mismatch between int and double.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_DefineUserLimitsXY(int bXMinEnabled, double XMin, int bXMaxEnabled, double XMax, int bYMinEnabled, double YMin, int bYMaxEnabled, double YMax);

        /// <summary>
        /// These names mark microns, while the pitch setters mark millimetres. The doubles are
        /// passed as-is with no unit conversion on either path.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetUserLimitGuardDistanceXY(double dXDistanceMicrons, double dYDistanceMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUserLimitGuardDistanceXY(out double pdXDistanceMicrons, out double pdYDistanceMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ClearUserLimitsXY();

        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForStoppedXY();

        /// <summary>
        /// lX and lY are the driver's 32-bit longs, so they are C# ints.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToXY_Abs(int lX, int lY, int nWait);

        /// <summary>
        /// Receives two of the driver's 32-bit longs, as C# ints.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadXY_Abs(out int plX, out int plY);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetBacklashXY(out double pdX, out double pdY);

        // Axe Z
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitializeZ(double ZRangeAbove, double ZRangeBelow);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPositionZ(double ZPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadZ(out double pZ);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToZ(double Z, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepZ(double ZDistance, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadStatusZ(out ushort lpwStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetRampZ(int nZRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetRampZ(out int pnZRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetCruiseZ(int nZCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetCruiseZ(out int pnZCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDriveSenseZ(int nZDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDriveSenseZ(out int pnZDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_DriveContinuousZ(int nSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_HaltZ();

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadRangeZ(out double pZMin, out double pZMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetUserLimitsZ(double dZMin, double dZMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUserLimitsZ(out double pdZMin, out double pdZMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFocusJoystick(int nLeft, int nRight);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetOriginZ();

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadLimitAlarmsZ(out int ZNeg, out int ZPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPitchZ(double dZPitch);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPitchZ(out double pdZPitch);

        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForStoppedZ();

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetUserLimitsEnabledZ(int bMinEnabled, int bMaxEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUserLimitsEnabledZ(out int pbMinEnabled, out int pbMaxEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetSpeedZ(out double pdSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SelectSpeedZ(double dZmmPerSec, int nFlags);

        [DllImport("oasis4i.dll")]
        public static extern int OI_LookupSpeedZ(int nCruise, out double pdSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ClearUserLimitsZ();

        [DllImport("oasis4i.dll")]
        public static extern int OI_DriveToLimitZ(int nZLimitID, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_InitializeZLimits();

        /// <summary>
        /// A 16-bit field number and a Z double come back from a single call.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadSyncZ(out ushort pwFieldNum, out double pZ);

        /// <summary>
        /// The port text is input only and is converted to ANSI before the call.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPortZ([MarshalAs(UnmanagedType.LPStr)] StringBuilder szPort);

        /// <summary>
        /// nBufferLen should match szBuffer's capacity, as with the other string getters.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPortZ([MarshalAs(UnmanagedType.LPStr)] StringBuilder szBuffer, int nBufferLen);

        // Piezzo
        [DllImport("oasis4i.dll")]
        public static extern int OI_IsPiezoFitted(out int pbFitted);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPiezoZ(double Z);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadPiezoZ(out double pZ);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPiezoOrigin();

        /// <summary>
        /// The range is set and read as a single double, while OI_GetPiezoLimits returns a min and
        /// max pair instead.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPiezoRange(double dRangeMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPiezoRange(out double pdRangeMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPiezoLimits(out double pdMin, out double pdMax);

        /// <summary>
        /// The origin DAC value is a signed int, not the ushort used by OI_SetDAC, so values above
        /// 65535 or below zero pass through the marshaler untouched.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPiezoOriginDac(int nOriginDacVal);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPeizoOriginDac(out int pnOriginDacVal);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPiezoVoltageRange(double dMinVolts, double dMaxVolts);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPiezoVoltageRange(out double pdMinVolts, out double pdMaxVolts);

        [DllImport("oasis4i.dll")]
        public static extern int OI_InitPiezo(int bFindLimits);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPiezoDirection(int iReversed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPiezoDirection(out int piReversed);

        /// <summary>
        /// Three 16-bit unsigned words surround two doubles. The trigger delay and event count each
        /// cap at 65535, so a delay of 70000 cannot be expressed.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SweepPiezo(ushort wTriggerMode, ushort wTriggerDelayMsec, double dStart, double dFinish, ushort wNumEvents);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SelectActiveFocusDevice(int nCoarseOrFine);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetActiveFocusDevice(out int pnCoarseOrFine);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFocusReadMode(int nFocusReadMode);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFocusReadMode(out int pnFocusReadMode);

        /// <summary>
        /// All three ADC settings are 16-bit unsigned words, so each ranges from 0 to 65535. The
        /// getter returns them in the same order.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPiezoADCSettings(ushort wADCMin, ushort wADCMax, ushort wADCThresh);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPiezoADCSettings(out ushort pwADCMin, out ushort pwADCMax, out ushort pwADCThresh);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPiezoDacChannel(int nChan);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPiezoDacChannel(out int pnChan);

        // Dacs and General Former signal triggering
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDAC(ushort wLoadDac1, ushort wDac1Val, ushort wLoadDac2, ushort wDac2Val, ushort wLoadDac3, ushort wDac3Val, ushort wLoadDac4, ushort wDac4Val);

        /// <summary>
        /// An array that receives a value for each DAC channel of the card.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadDAC(ushort[] pwValuesArray);

        /// <summary>
        /// Every argument is a 16-bit unsigned word. An int start or finish value beyond 65535
        /// needs a cast, which wraps rather than clamps.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SweepDAC(ushort wDacChannel, ushort wDacTriggerMode, ushort wDacTriggerDelayMsec, ushort wDacStartValue, ushort wDacFinishValue, ushort wDacEventCount);

        /// <summary>
        /// nDacIncDecValue is the only signed argument among five ushorts, so it can carry a
        /// negative value. The others must fit from 0 to 65535.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDACSweep(ushort wSlices, ushort wDacChannel, int nDacIncDecValue, ushort wTriggerSignal, ushort wTriggerDelay, ushort wTimerValue);

        /// <summary>
        /// Eight values come back: seven 16-bit words and one signed int. pwSweepEnabled and
        /// pwDelayCopy have no counterpart among the setter's arguments.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDACSweep(out ushort pwSweepEnabled, out ushort pwSlices, out ushort pwDacChannel, out int pnDacIncDecValue, out ushort pwTriggerSignal, out ushort pwTriggerDelay, out ushort pwDelayCopy, out ushort pwTimerValue);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StartDACSweep(int bStart);

        // Predictive functions
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPredictiveZ(double[] xvals, double[] yvals, double[] zvals);

        /// <summary>
        /// An XY point goes in by value, and a predicted Z and a separate int status come back.
        /// Check both the return code and status before using zpred.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPredictiveZ(double x, double y, out double zpred, out int status);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPredictiveFlag(out int pbFlag);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPredictiveFlag(int bFlag);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoPredictiveZ(int bEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoPredictiveZ(out int pbEnabled, out int pbValid, out double pdZPred);

        /// <summary>
        /// Six doubles go in, in the order X1, Y1, Z1 and then three coefficients.
        /// OI_GetAutoPredictiveZParams returns the same six after two int flags.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoPredictiveZParams(double dX1, double dY1, double dZ1, double dCoeffA, double dCoeffB, double dCoeffC);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoPredictiveZParams(out int pbEnabled, out int pbValid, out double pdX1, out double pdY1, out double pdZ1, out double pdCoeffA, out double pdCoeffB, out double pdCoeffC);

        [DllImport("oasis4i.dll")]
        public static extern int OI_InvalidatePredictiveZ();

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPredictiveZOffset(double dOffset);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPredictiveZOffset(out double pdOffset);

        /// <summary>
        /// nPoints is passed by value. Each coordinate array holds nPoints values.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetMultiPredictiveZ(int nMethod, int nPoints, double[] xvals, double[] yvals, double[] zvals);

        /// <summary>
        /// pnPoints is returned alongside an array for each coordinate, filled with that many values.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetMultiPredictiveZ(out int pnMethod, out int pnPoints, double[] xvals, double[] yvals, double[] zvals);

        [DllImport("oasis4i.dll")]
        public static extern int OI_UpdatePredictiveZ(int nOption);

        /// <summary>
        /// A domain count comes back plus three XY pairs, a, b and c, written as six doubles.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPredictiveZDomains(out int pnDomains, out double ax, out double ay, out double bx, out double by, out double cx, out double cy);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetCoincDomain(double xpos, double ypos, out int pnDomainIndex);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPredictiveZMethodCount(out int pnCount);

        /// <summary>
        /// As its name marks, the index is zero-based and runs up to the count from
        /// OI_GetPredictiveZMethodCount minus one: a count of 3 gives 0, 1 and 2. Each call returns
        /// a method ID through piMethodID and a name through the ANSI buffer, whose size argument
        /// should equal the builder's capacity.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPredictiveZMethodInfo(int iZeroBasedIndex, out int piMethodID, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szName, int iNameBufferSize);

        // Axe F
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitializeF();

        /// <summary>
        /// Unlike OI_InitializeF, this variant passes negative and positive limits as two doubles.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitializeFRange(double FNegLimit, double FPosLimit);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPositionF(double dFPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadF(out double pF);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToF(double F, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepF(double FDistance, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadStatusF(out ushort lpwStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetRampF(int nFRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetRampF(out int pnFRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetCruiseF(int nFCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetCruiseF(out int pnFCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDriveSenseF(int nFDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDriveSenseF(out int pnFDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_HaltF();

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadRangeF(out double pFMin, out double pFMax);

        /// <summary>
        /// dStepSize is an out double even without a p prefix. The marshaler passes its address,
        /// and the call writes the value.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetStepSizeF(out double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetStepSizeF(double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForStoppedF();

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetUserLimitsF(double dFMin, double dFMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUserLimitsF(out double pdFMin, out double pdFMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetOriginF();

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadLimitAlarmsF(out int FNeg, out int FPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPitchF(double dFPitch);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPitchF(out double pdFPitch);

        /// <summary>
        /// The same step-count-and-word pair comes back as for one axis of OI_ReadMaxMoveXYZ.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadMaxMoveF(out uint lpdwSteps, out ushort lpwDecel);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetSpeedF(out double pdSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SelectSpeedF(double dFmmPerSec, int nFlags);

        [DllImport("oasis4i.dll")]
        public static extern int OI_LookupSpeedF(int nCruise, out double pdSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ClearUserLimitsF();

        [DllImport("oasis4i.dll")]
        public static extern int OI_DriveToLimitF(int nLimitID, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUserLimitsEnabledF(out int pbMinEnabled, out int pbMaxEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_DriveContinuousF(int nSpeed);

        // Axe T
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitializeT();

        /// <summary>
        /// The T axis mirrors F's init, move, limit, pitch and speed calls under its own export
        /// names, with the same argument types.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitializeTRange(double dNegLimit, double dPosLimit);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPositionT(double dPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadT(out double pdPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToT(double dPos, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepT(double dDistance, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadStatusT(out ushort lpwStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetRampT(int nRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetRampT(out int pnRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetCruiseT(int nCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetCruiseT(out int pnCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDriveSenseT(int nDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDriveSenseT(out int pnDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_HaltT();

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadRangeT(out double pdMin, out double pdMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetStepSizeT(out double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetStepSizeT(double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForStoppedT();

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetUserLimitsT(double dMin, double dMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUserLimitsT(out double pdMin, out double pdMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetOriginT();

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadLimitAlarmsT(out int pbNeg, out int pbPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPitchT(double dPitchMM);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPitchT(out double pdPitchMM);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadMaxMoveT(out uint lpdwSteps, out ushort lpwDecel);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetSpeedT(out double pdSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SelectSpeedT(double dTmmPerSec, int nFlags);

        [DllImport("oasis4i.dll")]
        public static extern int OI_LookupSpeedT(int nCruise, out double pdSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ClearUserLimitsT();

        // Axe S
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitializeS();

        /// <summary>
        /// The S declarations mirror the T ones one for one, changing only the axis letter in each
        /// export name and keeping every argument type.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitializeSRange(double dNegLimit, double dPosLimit);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPositionS(double dPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadS(out double pdPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToS(double dPos, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepS(double dDistance, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadStatusS(out ushort lpwStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetRampS(int nRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetRampS(out int pnRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetCruiseS(int nCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetCruiseS(out int pnCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDriveSenseS(int nDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDriveSenseS(out int pnDir);

        [DllImport("oasis4i.dll")]
        public static extern int OI_HaltS();

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadRangeS(out double pdMin, out double pdMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetStepSizeS(out double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetStepSizeS(double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForStoppedS();

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetUserLimitsS(double dMin, double dMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetUserLimitsS(out double pdMin, out double pdMax);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetOriginS();

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadLimitAlarmsS(out int pbNeg, out int pbPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetPitchS(double dPitchMM);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetPitchS(out double pdPitchMM);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadMaxMoveS(out uint lpdwSteps, out ushort lpwDecel);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetSpeedS(out double pdSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SelectSpeedS(double dSmmPerSec, int nFlags);

        [DllImport("oasis4i.dll")]
        public static extern int OI_LookupSpeedS(int nCruise, out double pdSpeed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ClearUserLimitsS();

        // Filter Changer motorises
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterCount(int nFilters);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterCount(out int pnFilters);

        [DllImport("oasis4i.dll")]
        public static extern int OI_DeleteFilter(int nPosition);

        /// <summary>
        /// nPosition is forwarded as an int. The managed side does not compare it with
        /// OI_GetFilterCount.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToFilter(int nPosition, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterPosition(out int pnPosition);

        /// <summary>
        /// This takes an int method and a double units-per-revolution. OI_ReadFilterChangerInfo
        /// reads that double back along with the filter spacing.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitFilterChanger(int nMethod, double dUnitsPerRev);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterHomeOffset(double dOffset);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterHomeOffset(out double pdOffset);

        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForStoppedFilter();

        /// <summary>
        /// The name is input only and is converted to ANSI, so characters outside the code page
        /// arrive substituted.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterName(int nPosition, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szBuffer);

        /// <summary>
        /// nBufferLen should equal the builder's capacity. The description getter below follows the
        /// same rule.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterName(int nPosition, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szBuffer, int nBufferLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterDescription(int nPosition, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szBuffer);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterDescription(int nPosition, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szBuffer, int nBufferLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadFilterHomeInfo(out int lpbHomeFound, out double pdHomeLeft, out double pdHomeRight);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadFilterChangerInfo(out double pdUnitsPerRev, out double pdFilterSpacing);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterOffset(int nPosition, double dOffset);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterOffset(int nPosition, out double pdOffset);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterLocation(int nPosition);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ClearFilterHomeInfo();

        /// <summary>
        /// The filter calls above take no changer argument, so the changer they address is decided
        /// on the native side. This call is the managed way to change that choice.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SelectFilterChanger(int nChanger);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterChanger(out int pnChanger);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterChangerCount(out int pnChangers);

        /// <summary>
        /// A changer is mapped to a card and an axis through two out ints. OI_SetFilterChangerInfo
        /// writes the same pair in the same order.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterChangerInfo(int nChanger, out int pnCard, out int pnAxisID);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterChangerInfo(int nChanger, int nCard, int nAxisID);

        [DllImport("oasis4i.dll")]
        public static extern int OI_IsFilterChangerDetected(int nChanger, out int pbDetected);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterChangerConfig(int nChanger, int nControl);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterChangerConfig(int nChanger, out int pnControl);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterChangerCruise(int nChanger, int nCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterChangerCruise(int nChanger, out int pnCruise);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterChangerRamp(int nChanger, int nRamp);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterChangerRamp(int nChanger, out int pnRamp);

        // Shutters
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetShutter(int nPosition, int nShutter);

        /// <summary>
        /// The out position comes first and the input shutter number second, the reverse of the
        /// argument order of OI_SetShutter. Mixing the two orders does not compile, because one
        /// argument is out.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetShutter(out int pnPosition, int nShutter);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetShutterMulti(int nStates, int nStateMask);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetShutterMulti(out int pnStates);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetShutterEx(out int lpbShutters, out ushort lpwValues);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetShutterPolarity(int nShutter, int nReversed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetShutterPolarity(int nShutter, out int pnReversed);

        [DllImport("oasis4i.dll")]
        public static extern int OI_IsShutterMoving(int nShutter, out int pbMoving);

        /// <summary>
        /// The call blocks the calling thread until the native function returns, with no managed
        /// timeout.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForShutter(int nShutter);

        /// <summary>
        /// Both this call and OI_SetShutterOpenPercent take a percentage as a double. The managed
        /// side does not clamp it to the range 0 to 100.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetShutterPosition(int nShutter, double dPercentOpen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetShutterPosition(int nShutter, out double pdPercentOpen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetShutterOpenPercent(int nShutter, double dPercentOpen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetShutterOpenPercent(int nShutter, out double pdPercentOpen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_InitShutter(int nShutter);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetShutterAxis(int nShutter, int nAxisID);

        // AutoFocus Video
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoFocus(double dRange, int wSpeed, int wTolerance);

        /// <summary>
        /// The three values OI_SetAutoFocus takes are read back in the same order, with speed and
        /// tolerance as ints.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoFocus(out double pdRange, out int pnSpeed, out int pnTolerance);

        [DllImport("oasis4i.dll")]
        public static extern int OI_AutoFocus();

        [DllImport("oasis4i.dll")]
        public static extern int OI_AutoFocusEx(double dRange, int nSpeed, int nTolerance);

        [DllImport("oasis4i.dll")]
        public static extern int OI_AutoFocus_Step(double dRange, int nSpeed, int nTolerance, double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_AutoFocus_Fine(double dRange, int nSamples, double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoFocusThreshold(ushort wThresh);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoFocusThreshold(out ushort lpwThresh);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadFocusScore(out double pdScore);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadFocusScoreEx(out double pdScore, out double pdZPos);

        /// <summary>
        /// pdArray is an array of nSize values.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadFocusProfile(double[] pdArray, out double pdZPos, int nSize, out int pnSamples);

        [DllImport("oasis4i.dll")]
        public static extern int OI_RequestAutoFocusStatus(out ushort pwFinished, out ushort pwSuccess, out ushort pwNumSamples);

        [DllImport("oasis4i.dll")]
        public static extern int OI_RequestFocusStatus(out ushort pwStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_WaitForAutoFocus();

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoFocusMode(int nMode);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoFocusMode(out int pnMode);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoFocusMethod(int nMethod);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoFocusMethod(out int pnMethod);

        /// <summary>
        /// The Ex setter and getter add a step-size double after the three values of
        /// OI_SetAutoFocus.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoFocusEx(double dRange, int nSpeed, int nTolerance, double dStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoFocusEx(out double pdRange, out int pnSpeed, out int pnTolerance, out double pdStepSize);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFineFocusSamples(int nSamples);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFineFocusSamples(out int pnSamples);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetVideoSettings(int nEvenPhase, int nEvenThreshold, int nOddPhase, int nOddThreshold);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetVideoSettings(out int pnEvenPhase, out int pnEvenThreshold, out int pnOddPhase, out int pnOddThreshold);

        /// <summary>
        /// The widths are mixed: two 16-bit words, one 32-bit area value and one more 16-bit word.
        /// nStatus is an out value despite its n prefix.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadVideoData(out ushort nStatus, out uint pdwArea, out ushort pwMaxChord, out ushort pwMaxGradient);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadVideoResults(int nMode, out uint pdwArea, out ushort pwMaxChord);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadVideoResultsEx(int nMode, out uint pdwArea, out ushort pwMaxChord, out ushort pwMaxGradient);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadVideoResultsXYZF(int nMode, out double pdResults, out double pdPositions);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadVideoResultsZ(int nMode, out double pdResults, out double pdZPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadVideoResultsXY(int nMode, out double pdResults, out double pdXPos, out double pdYPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_IsVideoDetected(out int bFound);

        /// <summary>
        /// Window bounds go in as start and stop for X, then start and stop for Y. No managed check
        /// orders them.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetVideoWindow(int nXStart, int nXStop, int nYStart, int nYStop);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetVideoWindow(out int pnXStart, out int pnXStop, out int pnYStart, out int pnYStop);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetCameraSyncMode(ushort wMode, ushort wField);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetCameraSyncMode(out ushort pwMode, out ushort pwField);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDC1Registers(out ushort pwRegs);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDC1Registers(out ushort pwRegs);

        /// <summary>
        /// nPulseMillSec is a signed 16-bit short, from -32768 to 32767, while the interval is an
        /// unsigned 16-bit word, from 0 to 65535.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDigitalAutofocus(int bEnable, ushort wIntervalMillSec, short nPulseMillSec);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDigitalAutofocus(out int pbEnable, out ushort pwIntervalMillSec, out short pnPulseMillSec);

        [DllImport("oasis4i.dll")]
        public static extern int OI_HaltAllAxes();

        [DllImport("oasis4i.dll")]
        public static extern int OI_EmergencyStopAll();

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetDefaultAbortKeys(int bEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetDefaultAbortKeys(out int pbEnabled);

        /// <summary>
        /// All four timeout setters take milliseconds as unsigned 32-bit values. 30 seconds is
        /// 30000, and the maximum of 4294967295 ms is about 49.7 days.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetVideoTimeout(uint dwMSecs);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetVideoTimeout(out uint lpdwMSecs);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoFocusTimeout(uint dwMSecs);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoFocusTimeout(out uint lpdwMSecs);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetMoveTimeout(uint dwMSecs);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetMoveTimeout(out uint lpdwMSecs);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetFilterTimeout(uint dwMSecs);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetFilterTimeout(out uint lpdwMSecs);

        /// <summary>
        /// One int flag per axis, X, Y, Z. The getter returns them in the same order.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetJoystickEnabled(int bXEnabled, int bYEnabled, int bZEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetJoystickEnabled(out int bXEnabled, out int bYEnabled, out int bZEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetJoystickSense(int nXSense, int nYSense, int nZSense);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetJoystickSense(out int pnXSense, out int pnYSense, out int pnZSense);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadTrackballStatus(out ushort pwStatus);

        /// <summary>
        /// The mask is a 16-bit word of the same width as the status read by
        /// OI_ReadTrackballStatus.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ClearTrackballStatus(ushort wMask);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetTrackballControl(ushort wEnable);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetTrackballControl(out ushort pwEnable);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetTrackballEnabled(int bEnable);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetTrackballEnabled(out int pbEnable);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetJoystickSettings(ushort wZDeviceSelect, out ushort pwJoySensitivities, out ushort wDigiSensitivities, ushort wMicPassThrough, out ushort pwJoyButtons, out ushort pwSmartMoveButtons);

        /// <summary>
        /// Six 16-bit words come back through out parameters, in the order of the setter's argument
        /// list.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetJoystickSettings(out ushort pwZDeviceSelect, out ushort pwJoySensitivities, out ushort wDigiSensitivities, out ushort pwMicPassThrough, out ushort pwJoyButtons, out ushort pwSmartMoveButtons);

        // Conversions unites physiques
        [DllImport("oasis4i.dll")]
        public static extern int OI_MicronsToAbsoluteX(double dMicronVal, out uint lpdwSteps);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MicronsToAbsoluteY(double dMicronVal, out uint lpdwSteps);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MicronsToAbsoluteZ(double dMicronVal, out uint lpdwSteps);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MicronsToAbsoluteF(double dMicronVal, out uint lpdwSteps);

        /// <summary>
        /// The Steps conversions use signed ints, while the Absolute ones use uint. A result of
        /// -100 can come back here but cannot from OI_MicronsToAbsoluteX.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_MicronsToStepsX(double dMicronVal, out int lpdwSteps);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MicronsToStepsY(double dMicronVal, out int lpdwSteps);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MicronsToStepsZ(double dMicronVal, out int lpdwSteps);

        [DllImport("oasis4i.dll")]
        public static extern int OI_MicronsToStepsF(double dMicronVal, out int lpdwSteps);

        /// <summary>
        /// This takes a uint and returns microns, the reverse direction of OI_MicronsToAbsoluteX. A
        /// value cast unchecked from -1 arrives as 4294967295.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_AbsoluteToMicronsX(uint dwSteps, out double pdMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_AbsoluteToMicronsY(uint dwSteps, out double pdMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_AbsoluteToMicronsZ(uint dwSteps, out double pdMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_AbsoluteToMicronsF(uint dwSteps, out double pdMicrons);

        /// <summary>
        /// The step count is a 32-bit int, as MicronsToSteps returns it.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_StepsToMicronsX(int dwSteps, out double pdMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepsToMicronsY(int dwSteps, out double pdMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepsToMicronsZ(int dwSteps, out double pdMicrons);

        [DllImport("oasis4i.dll")]
        public static extern int OI_StepsToMicronsF(int dwSteps, out double pdMicrons);

        /// <summary>
        /// Four unsigned 32-bit counters come back in X, Y, Z, F order. Values above 2147483647
        /// turn negative if cast to int.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadCounters(out uint lpdwX, out uint lpdwY, out uint lpdwZ, out uint lpdwF);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadCountersEx(out uint lpdwDSP, out uint lpdwEncoders);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetCountersEx(out uint lpdwDSP, out uint lpdwEncoders);

        // Gestion des settings
        [DllImport("oasis4i.dll")]
        public static extern int OI_SaveSettings([MarshalAs(UnmanagedType.LPStr)] StringBuilder sFile);

        /// <summary>
        /// The file path goes out as ANSI. A path with characters outside the system code page is
        /// best-fit mapped, so the native side may see a different path from the one the caller
        /// built.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_LoadSettings([MarshalAs(UnmanagedType.LPStr)] StringBuilder sFile);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SavePositions([MarshalAs(UnmanagedType.LPStr)] StringBuilder sFile);

        [DllImport("oasis4i.dll")]
        public static extern int OI_LoadPositions([MarshalAs(UnmanagedType.LPStr)] StringBuilder sFile);

        /// <summary>
        /// The Ex forms add nComponent, the same int kind taken by OI_OpenComponent and
        /// OI_Configure.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_SaveSettingsEx([MarshalAs(UnmanagedType.LPStr)] StringBuilder sFile, int nComponent);

        [DllImport("oasis4i.dll")]
        public static extern int OI_LoadSettingsEx([MarshalAs(UnmanagedType.LPStr)] StringBuilder sFile, int nComponent);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAutoSaveEnabled(int bEnabled);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAutoSaveEnabled(out int pbEnabled);

        /// <summary>
        /// The last command, its return code and a description come back. szDesc follows the same
        /// buffer rule, with nLen equal to the builder's capacity.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLastError(out int pnCmd, out int pnRetCode, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szDesc, int nLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_EnableMsgReportDlg(int bEnabled);

        /// <summary>
        /// byVal is a single byte, from 0 to 255. An int of 300 cast unchecked becomes 44.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_WriteIO(byte byVal);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadIO(out byte lpbyVal);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadInputPorts(out byte lpbyVal);

        /// <summary>
        /// Unlike the byte readers above, this one takes a card and returns a 16-bit word.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ReadInputPortsEx(int nCard, out ushort lpwVals);

        // Objectifs parti micro turret
        [DllImport("oasis4i.dll")]
        public static extern int OI_SelectLensByMag(double dLensMag, out int pbFound);

        [DllImport("oasis4i.dll")]
        public static extern int OI_HaltTurret();

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLensCount(out int pnLenses);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLensPos(out int pnPos);

        /// <summary>
        /// nPos is the lens position passed in, and pnPos returns the micro-step value. Both are
        /// ints, so their similar names need care.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLensMicroStepPos(int nPos, out int pnPos);

        /// <summary>
        /// There is no wait argument here, unlike OI_MoveToFilter and OI_ChangerMoveTo. The call
        /// still blocks until the native function returns.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_MoveToLens(int nPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLensMag(int nPos, out double pdMag);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLensName(int nPos, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szName, int nLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLensNA(int nPos, out double pdNA);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetLensMag(int nPos, double dMag);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetLensName(int nPos, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szName);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetLensNA(int nPos, double dNA);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetLensCount(int nLenses);

        /// <summary>
        /// Four arguments in the order method, lens count, units per revolution, first-lens offset,
        /// with the two doubles after the two ints.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_InitTurret(int nMethod, int nLenses, double dUnitsPerRev, double dFirstLensOffset);

        //Lumiere
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetLamp(int nChan, double dPercent);

        /// <summary>
        /// Lamp level is a double percentage for each channel. OI_SetLampIntensity and
        /// OI_GetLampIntensity carry the same double without a channel argument.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLamp(int nChan, out double pdPercent);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetLampChannel(int nChan);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLampChannel(out int pnChan);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetLampIntensity(double dPercent);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetLampIntensity(out double pdPercent);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetTopLens(int nPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetTopLens(out int pnPos);

        //Iris
        [DllImport("oasis4i.dll")]
        public static extern int OI_SetAperture(int nAperture, double dPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetAperture(int nAperture, out double pdPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetContrastModeCount(out int pnModes);

        /// <summary>
        /// OI_GetContrastModeCount gives the count that bounds nMode in the contrast calls. The
        /// managed side does not check it.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_GetContrastMode(out int pnMode);

        [DllImport("oasis4i.dll")]
        public static extern int OI_SetContrastMode(int nMode, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_GetContrastModeName(int nMode, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szName, int nLen);

        /// <summary>
        /// The Changer calls address a changer through nChanger, and the count here bounds it.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetCount(out int pnChangers);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerSetController(int nChanger, int nController);

        /// <summary>
        /// Configuration is four ints. OI_ChangerGetConfiguration returns controller, component and
        /// option in this same order after nChanger.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerConfigure(int nChanger, int nController, int nComponent, int nOption);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetConfiguration(int nChanger, out int pnController, out int pnComponent, out int pnOption);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetName(int nChanger, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szBuff, int nBuffLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerSetName(int nChanger, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szBuff);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerIsConfigured(int nChanger, out int pbIsConfigured);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetType(int nChanger, out int pnType);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetComponentCount(int nChanger, out int pnSubComponentCount);

        /// <summary>
        /// This takes both a changer and a component index and fills an ANSI buffer of nBuffLen
        /// characters, which should equal the builder's capacity.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetComponentName(int nChanger, int nComponent, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szBuff, int nBuffLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerSelectComponent(int nChanger, int nComponent);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetSelectedComponent(int nChanger, out int pnComponent);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerIsComponentAvailable(int nChanger, int nComponent, out int pnStatus);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetPositionName(int nChanger, int nPos, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szBuff, int nBuffLen);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetPositionCount(int nChanger, out int pnCount);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerGetPositionRange(int nChanger, out int pnMin, out int pnMax);

        /// <summary>
        /// Among the changer calls, only this one takes a wait argument. Any blocking happens on
        /// the calling thread.
        /// </summary>
        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerMoveTo(int nChanger, int nPos, int nWait);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerReadPosition(int nChanger, out int pnPos);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerIsMoving(int nChanger, out int pbMoving);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerInit(int nChanger);

        [DllImport("oasis4i.dll")]
        public static extern int OI_ChangerOpen(int nChanger);
    }
}
