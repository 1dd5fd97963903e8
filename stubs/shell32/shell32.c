/*
 * Windows シェル（shell32.dll）の SHGetFileInfo の代替。
 * Mono には shell32.dll が無いため、同じシグネチャで関数を公開し、シェルのアイコンは
 * 見つからないもの（0 を返し、構造体はそのまま）として、ライブラリ側の代替処理に任せる。
 */
#include <stdint.h>

intptr_t SHGetFileInfo(const void *pszPath, uint32_t dwFileAttributes, void *psfi, uint32_t cbFileInfo, uint32_t uFlags)
{
    (void)pszPath;
    (void)dwFileAttributes;
    (void)psfi;
    (void)cbFileInfo;
    (void)uFlags;
    return 0;
}
