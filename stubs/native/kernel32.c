/* Stand-in for kernel32's GetVolumeInformationA under Mono (mapped by CyvaNo.Security.dll.config):
   the serial number is the id of the volume that holds the given root (statvfs f_fsid). */
#include <sys/statvfs.h>

int GetVolumeInformationA(const char *root, char *name, int nameSize, int *serial,
	int *maxComponentLength, int *flags, char *fsName, int fsNameSize)
{
	struct statvfs st;
	if (statvfs(root && *root ? root : "/", &st) != 0)
		return 0;
	if (serial)
		*serial = (int)st.f_fsid;
	if (maxComponentLength)
		*maxComponentLength = (int)st.f_namemax;
	if (flags)
		*flags = 0;
	return 1;
}
