<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>导游排团单</title></head>
<body>
<h1>导游排团单</h1>
GuideTuous
</body>
</html>
