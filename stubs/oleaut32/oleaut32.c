/* Stand-in for oleaut32's SysAllocString, which Mono does not have. It allocates a real BSTR:
   a 4-byte length prefix (the text's length in bytes), the UTF-16 text and its 2-byte
   terminator, and returns a pointer to the text. Built into liboleaut32.so, where Mono looks
   for "oleaut32.dll". */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

uint16_t *SysAllocString(const uint16_t *text)
{
    uint32_t length = 0;
    uint32_t *block;

    if (text == NULL)
        return NULL;
    while (text[length] != 0)
        length++;
    block = malloc(sizeof(uint32_t) + (length + 1) * sizeof(uint16_t));
    if (block == NULL)
        return NULL;
    block[0] = length * sizeof(uint16_t);
    memcpy(block + 1, text, (length + 1) * sizeof(uint16_t));
    return (uint16_t *)(block + 1);
}
