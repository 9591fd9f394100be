/*
 * Stand-in for kernel32.dll's power requests (SetThreadExecutionState), which Mono does not have:
 * the exe's App.config maps kernel32.dll to this libkernel32.so. It keeps the state that was set
 * with ES_CONTINUOUS and returns the previous one; it keeps nothing awake.
 */
#include <stdint.h>

#define ES_CONTINUOUS 0x80000000u

static uint32_t s_iState = ES_CONTINUOUS;

uint32_t SetThreadExecutionState(uint32_t esFlags)
{
    uint32_t iPrevious = s_iState;
    if (esFlags & ES_CONTINUOUS)
    {
        s_iState = esFlags;
    }
    return iPrevious;
}
