/*
 * Stand-in for xxTEA.dll, which cannot be had on this machine.
 * Only the function that Tools.NORRAVIOEncryption calls: xxTEA_Encode, the XXTEA
 * (corrected Block TEA, Wheeler and Needham) encryption of a block in place with a
 * 128-bit key. Built from source by the library's build into libxxTEA.dll.so.
 */
#include <stdint.h>

#define XXTEA_DELTA 0x9E3779B9u

/* block: len / 4 32-bit words, encrypted in place; key: 4 32-bit words.
   Answers 0 on success, 1 where len is not a multiple of 4 or is under 8. */
int xxTEA_Encode(int32_t *block, int32_t len, const int32_t *key)
{
    uint32_t *v = (uint32_t *)block;
    const uint32_t *k = (const uint32_t *)key;
    uint32_t n, rounds, sum = 0, y, z, p, e;

    if (len < 8 || len % 4 != 0)
        return 1;

    n = (uint32_t)len / 4;
    rounds = 6 + 52 / n;
    z = v[n - 1];
    while (rounds-- > 0)
    {
        sum += XXTEA_DELTA;
        e = (sum >> 2) & 3;
        for (p = 0; p < n; p++)
        {
            y = v[(p + 1) % n];
            v[p] += (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
            z = v[p];
        }
    }
    return 0;
}
