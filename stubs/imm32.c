/*
 * Stand-in for Windows' Imm32.dll and User32.dll on Linux: the four functions that
 * KanaConversion imports, with their Windows signatures. Built by Imm32.targets into the
 * output folder as libImm32.so and libUser32.so, where Mono finds both DllImports.
 * Its IME gives one reverse-conversion candidate: the reading of the text, its katakana
 * turned into hiragana. Strings are UTF-8, as Mono marshals ANSI strings on Linux.
 */
#include <stdint.h>
#include <string.h>

typedef uint32_t DWORD;
typedef void *HWND, *HIMC, *HKL;

#define GCL_REVERSECONVERSION 0x2
#define IME_CAND_READ 0x1

HIMC ImmGetContext(HWND hWnd)
{
    return hWnd;
}

HKL GetKeyboardLayout(DWORD idThread)
{
    return (HKL)(uintptr_t)0x04110411;
}

DWORD ImmGetConversionList(HKL hKL, HIMC hIMC, const char *lpSrc, void *lpDst, DWORD dwBufLen, unsigned int uFlag)
{
    /* dwSize, dwStyle, dwCount, dwSelection, dwPageStart, dwPageSize, then one offset */
    DWORD header[7];
    DWORD len = lpSrc ? (DWORD)strlen(lpSrc) : 0;
    DWORD size = sizeof header + len + 1;
    unsigned char *cand;
    DWORD i;

    if (uFlag != GCL_REVERSECONVERSION || len == 0) return 0;
    if (lpDst == NULL || dwBufLen == 0) return size;
    if (dwBufLen < size) return 0;

    header[0] = size;
    header[1] = IME_CAND_READ;
    header[2] = 1;
    header[3] = 0;
    header[4] = 0;
    header[5] = 1;
    header[6] = sizeof header;
    memcpy(lpDst, header, sizeof header);
    cand = (unsigned char *)lpDst + sizeof header;
    memcpy(cand, lpSrc, len + 1);

    /* Katakana U+30A1..U+30F6 (E3 82 A1 .. E3 83 B6) becomes hiragana U+3041..U+3096,
       which is 0x60 lower and has the same three-byte length in UTF-8. */
    for (i = 0; i + 2 < len; i++)
    {
        if (cand[i] == 0xE3 && (cand[i + 1] & 0xC0) == 0x80 && (cand[i + 2] & 0xC0) == 0x80)
        {
            unsigned int cp = 0x3000 | ((cand[i + 1] & 0x3F) << 6) | (cand[i + 2] & 0x3F);
            if (cp >= 0x30A1 && cp <= 0x30F6)
            {
                cp -= 0x60;
                cand[i + 1] = (unsigned char)(0x80 | ((cp >> 6) & 0x3F));
                cand[i + 2] = (unsigned char)(0x80 | (cp & 0x3F));
            }
            i += 2;
        }
    }
    return size;
}

int ImmReleaseContext(HWND hWnd, HIMC hIMC)
{
    return 1;
}
