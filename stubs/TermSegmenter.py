# Stand-in for the word-splitting program (分词程序) outside this site, which works off the tag tasks
# that /Term/AddTermTask queues in CommTermTask. For each unfinished task it splits the object's text
# (a product's name and 产品特色, HotInformation by InformationCode = ObjectId) with jieba, keeps the
# new words in the word library CommTermWord (分词类型 from the part of speech) and sets IsFinish = 1,
# which /Term/IsTermTaskFinish reads. Started and stopped by start.sh; argument: the MariaDB port.
import re
import sys
import time

import jieba
import jieba.posseg
import pymysql

CATEGORIES = {"n": "名词", "nr": "人名", "ns": "地名", "nt": "机构名", "nz": "专名", "vn": "名动词", "a": "形容词"}


def run_tasks(db):
    with db.cursor() as cur:
        cur.execute("select TaskTag, ObjectId from CommTermTask where IsFinish = 0 order by CreateDate")
        for tag, object_id in cur.fetchall():
            cur.execute("select InformationName, Features from HotInformation where InformationCode = %s", (object_id,))
            text = re.sub("<[^>]*>", " ", " ".join(t for t in (cur.fetchone() or ()) if t))
            for word, flag in jieba.posseg.cut(text):
                if flag in CATEGORIES and len(word) > 1:
                    cur.execute("insert into CommTermWord (Word, WordCategory) select %s, %s from dual"
                                " where not exists (select 1 from CommTermWord where Word = %s)", (word, CATEGORIES[flag], word))
            cur.execute("update CommTermTask set IsFinish = 1 where TaskTag = %s", (tag,))


def main():
    jieba.initialize()
    db = None
    while True:
        try:
            if db is None:
                db = pymysql.connect(host="127.0.0.1", port=int(sys.argv[1]), user="vacation", password="vacation",
                                     database="vacation", charset="utf8mb4", autocommit=True)
            run_tasks(db)
        except pymysql.MySQLError as e:
            print("segmenter:", e, file=sys.stderr, flush=True)
            db = None
        time.sleep(1)


if __name__ == "__main__":
    main()
