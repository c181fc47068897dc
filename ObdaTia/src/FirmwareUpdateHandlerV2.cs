/*
 * The firmware transfer for images that carry their flash layout in their trailer (the kernel and
 * romfs start addresses and lengths that the plug-ins read next to ImageDumpHandler.Magic): the
 * same exchange as FirmwareUpdateHandler, with the layout in the header, so that the boot loader
 * writes each part where it belongs.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace ObdaTia
{
	public class FirmwareUpdateHandlerV2 : FirmwareUpdateHandler
	{
		public FirmwareUpdateHandlerV2()
		{
		}

		public FirmwareUpdateHandlerV2(Form mainForm, DeviceBase device, IPAddress localIP, IPEndPoint remote,
			ushort firmwareMajorVersion, ushort firmwareMinorVersion,
			int kernelStartAddr, int kernelLength, int romfsStartAddr, int romfsLength, byte[] image)
			: base(mainForm, device, localIP, remote, firmwareMajorVersion, firmwareMinorVersion, image)
		{
			if (kernelLength < 0 || romfsLength < 0 || (long)kernelLength + romfsLength > image.Length)
			{
				throw new ArgumentException("The kernel and romfs lengths do not fit the image.");
			}
			m_KernelStartAddr = (uint)kernelStartAddr;
			m_KernelLength = (uint)kernelLength;
			m_RomfsStartAddr = (uint)romfsStartAddr;
			m_RomfsLength = (uint)romfsLength;
		}
	}
}
