#!/usr/bin/python3
"""stubs/ttc.py: makes the stand-ins for Windows' msmincho.ttc and msgothic.ttc by joining
TrueType faces into one collection (face 0, face 1, ...), as iTextSharp reads a ".ttc,N" name
only from a real collection. Usage: ttc.py OUT.ttc FACE0.ttf FACE1.ttf (needs python3-fonttools).
"""
import sys

from fontTools.ttLib import TTFont
from fontTools.ttLib.ttCollection import TTCollection

collection = TTCollection()
collection.fonts = [TTFont(face) for face in sys.argv[2:]]
collection.save(sys.argv[1])
