/* Stand-in for PlaySound of WinMM.dll, the Windows sound device API that RalsaRen.Common.Sound
   calls. Mono loads it for "WinMM.dll" as libWinMM.so from the program's folder. It has no device:
   it writes to the standard error which file it was asked to play, or that it was asked to stop
   (no file name), and reports success. */
#include <stdio.h>

int PlaySound(const char *sound, int module, int flags)
{
    if (sound == NULL)
        fprintf(stderr, "PlaySound: stop\n");
    else
        fprintf(stderr, "PlaySound: play %s\n", sound);
    return 1;
}
