/* Stand-in for the Windows kernel32 private-profile (INI file) functions GetPrivateProfileString
 * and WritePrivateProfileString, which Mono does not have. Built as libkernel32.so beside the exe.
 * The callers declare no CharSet, so strings arrive as char* (UTF-8 under Mono). Section and key
 * names match without regard to case, values are trimmed, and '\' in paths is read as '/'. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *unix_path(const char *path)
{
    char *p = strdup(path);
    for (char *c = p; *c; c++)
        if (*c == '\\')
            *c = '/';
    return p;
}

static char *trim(char *s)
{
    char *end = s + strlen(s);
    while (isspace((unsigned char)*s))
        s++;
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* Reads the whole file; a missing file reads as empty. */
static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    long size = 0;
    if (f && fseek(f, 0, SEEK_END) == 0)
        size = ftell(f);
    char *text = calloc(1, size + 1);
    if (f)
    {
        fseek(f, 0, SEEK_SET);
        size = (long)fread(text, 1, size, f);
        fclose(f);
    }
    text[size] = '\0';
    return text;
}

/* Walks the lines of text. For the line starting at line, sets *next to the following line,
 * and returns whether it is "[section]" (1), "key=value" of key (2) or anything else (0). */
static int classify(char *line, char **next, const char *section, int *in_section, const char *key, char **value)
{
    char *eol = strchr(line, '\n');
    *next = eol ? eol + 1 : line + strlen(line);
    size_t len = (size_t)(*next - line);
    char *copy = strndup(line, len);
    char *t = trim(copy);
    int kind = 0;
    if (*t == '[')
    {
        char *close = strchr(t, ']');
        if (close)
        {
            *close = '\0';
            *in_section = strcasecmp(trim(t + 1), section) == 0;
            kind = 1;
        }
    }
    else if (*in_section && key)
    {
        char *eq = strchr(t, '=');
        if (eq)
        {
            *eq = '\0';
            if (strcasecmp(trim(t), key) == 0)
            {
                if (value)
                    *value = strdup(trim(eq + 1));
                kind = 2;
            }
        }
    }
    free(copy);
    return kind;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *retVal, int size, const char *filePath)
{
    char *path = unix_path(filePath);
    char *text = read_all(path);
    char *found = NULL;
    int in_section = 0;
    for (char *line = text, *next; *line && !found; line = next)
        classify(line, &next, section, &in_section, key, &found);

    const char *result = found ? found : (def ? def : "");
    int n = 0;
    if (size > 0)
    {
        n = (int)strlen(result);
        if (n > size - 1)
            n = size - 1;
        memcpy(retVal, result, n);
        retVal[n] = '\0';
    }
    free(found);
    free(text);
    free(path);
    return n;
}

/* Replaces the key's line, or adds it at the end of its section, or adds the section at the end
 * of the file. Returns nonzero on success. */
long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *filePath)
{
    char *path = unix_path(filePath);
    char *text = read_all(path);
    char *cut = NULL, *resume = NULL;
    int in_section = 0, seen = 0;
    for (char *line = text, *next; *line; line = next)
    {
        int was_in = in_section;
        int kind = classify(line, &next, section, &in_section, key, NULL);
        if (kind == 2)
        {
            cut = line;
            resume = next;
            break;
        }
        if (in_section)
        {
            seen = 1;
            /* Insert after the section's last non-blank line. */
            char *copy = strndup(line, (size_t)(next - line));
            if (*trim(copy))
                cut = resume = next;
            free(copy);
        }
        else if (was_in && kind == 1)
            break;
    }

    FILE *f = fopen(path, "wb");
    if (!f)
    {
        free(text);
        free(path);
        return 0;
    }
    if (seen || cut)
    {
        fwrite(text, 1, (size_t)(cut - text), f);
        if (cut > text && cut[-1] != '\n')
            fputs("\r\n", f);
        fprintf(f, "%s=%s\r\n", key, val);
        fputs(resume, f);
    }
    else
    {
        fputs(text, f);
        if (*text && text[strlen(text) - 1] != '\n')
            fputs("\r\n", f);
        fprintf(f, "[%s]\r\n%s=%s\r\n", section, key, val);
    }
    fclose(f);
    free(text);
    free(path);
    return 1;
}
