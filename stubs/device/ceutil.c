/* Stand-in for the handheld device's ceutil.dll (Windows CE, reached over ActiveSync): only
 * CeGetDeviceId. The device counts as cradled while the environment variable CE_DEVICE_HOME
 * names an existing folder, the home under which the handheld program runs. */
#include <stdlib.h>
#include <sys/stat.h>

void *CeGetDeviceId(void)
{
    const char *home = getenv("CE_DEVICE_HOME");
    struct stat st;
    if (home == NULL || *home == '\0' || stat(home, &st) != 0 || !S_ISDIR(st.st_mode))
        return NULL;
    return (void *)1;
}
