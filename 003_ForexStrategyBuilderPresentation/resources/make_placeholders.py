#!/usr/bin/env python3
"""Writes the blank placeholder art that the program's resource managers load.

One .resources file per resource manager, named by its manifest name:
- Properties/Resources.cs reads every name it declares (Bitmap, Icon, a sound stream);
- each class that opens a ComponentResourceManager(typeof(X)) reads the keys it asks for.
Every image is a blank 16x16, every icon a blank 16x16 icon, the sound a moment of silence,
a string is empty. Run from this folder after a name is added: python3 make_placeholders.py
(needs resgen from mono-devel). The build embeds each file under its own name.
"""
import base64, glob, os, re, struct, subprocess, tempfile, zlib

HERE = os.path.dirname(os.path.abspath(__file__))
SRC = os.path.join(HERE, '..', 'src')


def png():
    def chunk(kind, data):
        return struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data) & 0xffffffff)
    raw = b''.join(b'\0' + b'\0' * 64 for _ in range(16))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', 16, 16, 8, 6, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(raw)) + chunk(b'IEND', b''))


def ico():
    dib = struct.pack('<IiiHHIIiiII', 40, 16, 32, 1, 32, 0, 0, 0, 0, 0, 0) + b'\0' * (16 * 16 * 4) + b'\xff' * (16 * 4)
    return struct.pack('<HHH', 0, 1, 1) + struct.pack('<BBBBHHII', 16, 16, 0, 0, 1, 32, len(dib), 22) + dib


def wav():
    samples = b'\x80' * 800
    fmt = struct.pack('<HHIIHH', 1, 1, 8000, 8000, 1, 8)
    return (b'RIFF' + struct.pack('<I', 20 + len(fmt) + len(samples)) + b'WAVE' + b'fmt ' + struct.pack('<I', len(fmt))
            + fmt + b'data' + struct.pack('<I', len(samples)) + samples)


def entry(name, kind, tmp):
    if kind == 'string':
        return '<data name="%s"><value></value></data>' % name
    if kind == 'sound':
        path = os.path.join(tmp, 'silence.wav')
        with open(path, 'wb') as f:
            f.write(wav())
        return ('<data name="%s" type="System.Resources.ResXFileRef, System.Windows.Forms"><value>%s;'
                'System.IO.MemoryStream, mscorlib</value></data>' % (name, path))
    data, typ = (ico(), 'System.Drawing.Icon') if kind == 'icon' else (png(), 'System.Drawing.Bitmap')
    return ('<data name="%s" type="%s, System.Drawing" mimetype="application/x-microsoft.net.object.bytearray.base64">'
            '<value>%s</value></data>' % (name, typ, base64.b64encode(data).decode()))


def managers():
    found = {}
    text = open(os.path.join(SRC, 'Properties', 'Resources.cs')).read()
    kinds = {'Bitmap': 'image', 'Icon': 'icon', 'UnmanagedMemoryStream': 'sound'}
    found['ForexStrategyBuilder.Presentation.Properties.Resources'] = [
        (n, kinds[t]) for t, n in re.findall(r'internal static (Bitmap|Icon|UnmanagedMemoryStream) (\w+)', text)]
    for path in glob.glob(os.path.join(SRC, '**', '*.cs'), recursive=True):
        text = open(path).read()
        owner = re.search(r'ComponentResourceManager\(typeof\s*\((\w+)\)\)', text)
        if not owner:
            continue
        namespace = re.search(r'namespace\s+([\w.]+)', text).group(1)
        keys = found.setdefault(namespace + '.' + owner.group(1), [])
        for cast, name in re.findall(r'(\w+)\)\s*\(?\s*\w+\.GetObject\("([^"]+)"\)', text):
            keys.append((name, 'icon' if cast == 'Icon' else 'image'))
        keys += [(name, 'string') for name in re.findall(r'\.GetString\("([^"]+)"\)', text)]
    return found


def main():
    with tempfile.TemporaryDirectory() as tmp:
        for manager, keys in sorted(managers().items()):
            resx = os.path.join(tmp, manager + '.resx')
            with open(resx, 'w') as f:
                f.write('<?xml version="1.0" encoding="utf-8"?>\n<root>\n'
                        '<resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>\n'
                        '<resheader name="version"><value>2.0</value></resheader>\n'
                        '<resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms</value></resheader>\n'
                        '<resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms</value></resheader>\n')
                for name, kind in dict(keys).items():
                    f.write(entry(name, kind, tmp) + '\n')
                f.write('</root>\n')
            subprocess.check_call(['resgen', resx, os.path.join(HERE, manager + '.resources')])


if __name__ == '__main__':
    main()
